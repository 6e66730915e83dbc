using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts in "Menu", runs frames at 60 a second, feeds the input read from
/// standard input, delivers UI button clicks and tells what the screen would hold.
/// </summary>
public static class Host
{
    public const float FrameTime = 1 / 60f;

    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Start("Menu");
        string line;
        while ((line = Console.ReadLine()) != null) Command(line.Trim());
    }

    /// <summary>A clean start in the named scene: returns once the scene is loaded and woken, before
    /// its first Start and Update.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        SplashText.ResetSplashQueue();
        SceneManager.LoadScene(scene);
        Frame();
    }

    public static void Frame() => Engine.Step(FrameTime);
    public static void Run(float seconds) => Engine.Run(seconds, FrameTime);

    public static void Command(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "wait": Run(float.Parse(argument)); break;
            case "down": Input.SetKey(Key(argument), true); break;
            case "up": Input.SetKey(Key(argument), false); break;
            case "tap": Input.SetKey(Key(argument), true); Frame(); Input.SetKey(Key(argument), false); Frame(); break;
            case "mouse":
                float[] xy = argument.Split(' ').Select(float.Parse).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                break;
            case "button": Click(argument); break;
            case "show": Show(); break;
            case null: break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name);

    /// <summary>A click on a showing UI button, as Unity's event system would deliver it: Play, Close,
    /// a curse button by its item, or a pillar icon by its number from 1.</summary>
    public static void Click(string name)
    {
        MapImageHandle[] icons = Showing<MapImageHandle>();
        if (name == "Play") Showing<Play>().FirstOrDefault()?.PlayGame();
        else if (name == "Close") Showing<CloseUI>().FirstOrDefault()?.CloseUI_NOW();
        else if (int.TryParse(name, out int number) && number >= 1 && number <= icons.Length) icons[number - 1].OnClick();
        else Showing<CurseButton>().FirstOrDefault(b => b.spriteToSet.sprite?.name == name)?.CurseClick();
    }

    /// <summary>Active components; those on the map canvas only while the map camera is on.</summary>
    public static T[] Showing<T>() where T : Component
    {
        GameObject map = GameObject.Find("Map");
        return UnityEngine.Object.FindObjectsOfType<T>()
            .Where(c => map == null || !c.transform.IsChildOf(map.transform) || map.GetComponent<Camera>().enabled).ToArray();
    }

    public static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        PlayerHealth player = UnityEngine.Object.FindObjectOfType<PlayerHealth>();
        if (player != null)
            Console.WriteLine($"player: {player.transform.position} health {player.GetCurrentHealth()}/{player.GetMaxHealth()}");
        if (ItemManager.Instance != null)
            Console.WriteLine("items: " + string.Join(", ", ItemManager.Instance.GetAllItems().Select(i => i.Key + " x" + i.Value)));
        Console.WriteLine("time scale: " + Time.timeScale);
        Console.WriteLine("canvases: " + string.Join(", ", Showing<Canvas>().Select(c => c.name)));
        foreach (Graphic graphic in Showing<Graphic>().Where(g => g.enabled && g.color.a > 0))
            Console.WriteLine($"  {graphic.name}: " + (graphic is TMP_Text text ? "\"" + text.text + "\"" : (graphic as Image)?.sprite?.name));
    }
}
