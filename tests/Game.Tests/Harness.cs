using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene, clock and input are global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes and drives them as a player would.</summary>
static class H
{
    public static void Start(string scene, int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Host.Start(scene);
        Host.Run(0.1f);
    }

    public static void Run(float seconds) => Host.Run(seconds);
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    public static GameObject Named(string name) => GameObject.Find(name);
    public static int Count(string item) => ItemManager.Instance.GetItemCount(item);
    public static PlayerHealth Health => Get<PlayerHealth>();

    public static void Give(string item, int count = 1) => ItemManager.Instance.IncreaseItemCount(item, count);

    public static GameObject Spawn(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    public static void Key(KeyCode key, bool down) => Input.SetKey(key, down);

    public static void Hold(KeyCode key, float seconds)
    {
        Key(key, true);
        Run(seconds);
        Key(key, false);
        Host.Frame();
    }

    public static void Tap(KeyCode key) => Hold(key, 1 / 60f);

    /// <summary>The mouse over a world point, as the main camera shows it.</summary>
    public static void Mouse(float x, float y)
    {
        Camera camera = Camera.main;
        float pixelsPerUnit = Camera.ScreenHeight / 2 / camera.orthographicSize;
        Vector3 c = camera.transform.position;
        Input.mousePosition = new Vector3(Camera.ScreenWidth / 2 + (x - c.x) * pixelsPerUnit, Camera.ScreenHeight / 2 + (y - c.y) * pixelsPerUnit, 0);
    }

    /// <summary>A script's private field, read as the inspector's debug view shows it.</summary>
    public static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(script);

    public static void PlaceAt(GameObject go, float x, float y) => go.transform.position = new Vector3(x, y, 0);

    public static bool Triggered(GameObject go, string trigger) => go.GetComponent<Animator>().triggers.Contains(trigger);

    /// <summary>The z angle of a rotation, in degrees from -180 to 180.</summary>
    public static float Angle(Transform t) => Mathf.Atan2(t.right.y, t.right.x) * Mathf.Rad2Deg;

    /// <summary>How far an angle turned from another, in degrees from -180 to 180.</summary>
    public static float Turned(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

    public static string[] Texts(string under) =>
        All<TMPro.TMP_Text>().Where(t => t.transform.parent?.name == under || t.name == under).Select(t => t.text).ToArray();
}
