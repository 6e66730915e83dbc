/*
 * Checks the in-game UI: heart images, the stats panel, the Tab inventory grid, the interactables,
 * touch pickups and the queued title cards. The interactables are the boss door, the healing
 * shrine, the chest and the cursed shrine. Their tests go through Beside, which spawns a room
 * prefab and places the player by a named child. Prompted reads the Appear bool on that child's E
 * animator.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hearts, stats, inventory, interacting, cursing, pickups and title cards.</summary>
public class UiTests
{
    [Fact]
    public void HeartsShowTheHealthInHalves()
    {
        H.Start("Tutorial");
        H.Give("HealthUp");
        H.Health.TakeDamage(3);
        H.Run(0.1f);
        // Four hearts at two halves each show a maximum of 8. A health of 3 reads as one full
        // heart (2), one half (1) and two empty.
        string[] hearts = H.All<Image>().Where(i => i.name == "Heart(Clone)").Select(i => i.sprite.name).ToArray();
        Assert.Equal(new[] { "FullHeart", "HalfHeart", "EmptyHeart", "EmptyHeart" }, hearts);
    }

    [Fact]
    public void TheStatsPanelShowsTheItemStats()
    {
        H.Start("Tutorial");
        H.Give("DamageUp", 2);
        H.Give("NukeJuice");
        H.Run(0.1f);
        Assert.Equal(new[] { "4", "12", "0.3", "10", "0.5 S" }, H.Texts("Stats"));
        // Adding Croissant changes only the first value, from 4 to 6, and the third, from 0.3 to
        // 1.3.
        H.Give("Croissant");
        H.Run(0.1f);
        Assert.Equal(new[] { "6", "12", "1.3", "10", "0.5 S" }, H.Texts("Stats"));
    }

    [Fact]
    public void TabShowsAThumbnailPerItemInRowsOfNine()
    {
        H.Start("Tutorial");
        foreach (string item in Prefabs.Common.Concat(Prefabs.Rare)) H.Give(item);
        // The second HealthUp is expected to stack into one thumbnail labelled X 2, not to add a
        // thumbnail.
        H.Give("HealthUp");
        GameObject canvas = H.Named("Inventory").GetComponent<CanvasFinder>().canvas;
        H.Key(KeyCode.Tab, true);
        H.Run(0.1f);
        Assert.True(canvas.activeSelf);
        DisplayAssign[] thumbnails = H.All<DisplayAssign>();
        Assert.Equal(13, thumbnails.Length);
        Assert.Equal("HealthUp", thumbnails[0].DisplayImage.sprite.name);
        Assert.Equal("X 2", thumbnails[0].DisplayText.text);
        // Thumbnails sit 70 units apart, so index 8 ends the first row at 8 × 70 = 560. Index 9
        // wraps to x 0, one row down at -70.
        Assert.Equal(new Vector3(560, 0, 0), thumbnails[8].transform.localPosition);
        Assert.Equal(new Vector3(0, -70, 0), thumbnails[9].transform.localPosition);
        H.Key(KeyCode.Tab, false);
        H.Run(0.1f);
        Assert.False(canvas.activeSelf);
    }

    /// <summary>A room away from the start, with the player put beside one of its interactables.</summary>
    static GameObject Beside(GameObject roomPrefab, string thing)
    {
        Transform target = H.Spawn(roomPrefab, 100, 100).transform.Find(thing);
        H.Run(0.05f);
        // The player goes 1.5 units below the target, and the tests then expect its E prompt to
        // show.
        H.PlaceAt(H.Player, target.position.x, target.position.y - 1.5f);
        H.Run(0.1f);
        return target.gameObject;
    }

    static bool Prompted(GameObject thing) => thing.transform.Find("E").GetComponent<Animator>().GetBool("Appear");

    [Fact]
    public void TheBossDoorSpendsThreeKeysToOpen()
    {
        H.Start("Tutorial");
        GameObject door = Beside(Prefabs.BossRoom, "BossDoor");
        Assert.True(Prompted(door));
        // Two keys are one short, so E does nothing. The third key opens the door, all three are
        // spent and the prompt hides.
        H.Give("Key", 2);
        H.Tap(KeyCode.E);
        Assert.False(H.Triggered(door, "Open"));
        H.Give("Key");
        H.Tap(KeyCode.E);
        Assert.True(H.Triggered(door, "Open"));
        Assert.Equal("The boss awaits...", door.GetComponent<Interactable>().TextToChange.text);
        Assert.Equal(0, H.Count("Key"));
        Assert.False(Prompted(door));
    }

    [Fact]
    public void TheHealingShrineHealsOnceAndOnlyWhenHurt()
    {
        H.Start("Tutorial");
        GameObject shrine = Beside(Prefabs.ShrineRoom, "HealingShrine");
        // At full health E does nothing and the prompt stays. Once hurt by 3 it heals back to 6,
        // and a second use after 1.6 s leaves health at 3.
        H.Tap(KeyCode.E);
        Assert.True(Prompted(shrine));
        H.Health.TakeDamage(3);
        H.Tap(KeyCode.E);
        Assert.Equal(6, H.Health.GetCurrentHealth());
        Assert.False(Prompted(shrine));
        H.Run(1.6f);
        H.Health.TakeDamage(3);
        H.Tap(KeyCode.E);
        Assert.Equal(3, H.Health.GetCurrentHealth());
    }

    [Fact]
    public void TheChestSpendsAKeyAndDropsLootWhenItsClipCallsForIt()
    {
        H.Start("Tutorial");
        GameObject chest = Beside(Prefabs.ChestRoom, "Chest");
        H.Give("Key");
        // The key is spent on E, but no pickup exists until about 0.6 s of the chest's animation
        // has run.
        H.Tap(KeyCode.E);
        Assert.True(H.Triggered(chest, "OpenChest"));
        Assert.Equal(0, H.Count("Key"));
        Assert.Empty(H.All<ItemPickup>());
        H.Run(0.6f);
        Assert.Single(H.All<ItemPickup>());
    }

    [Fact]
    public void ChestLootIsCommonRareOrLegendaryAtSixThreeAndOneInTen()
    {
        H.Start("Tutorial");
        Interactable chest = Beside(Prefabs.ChestRoom, "Chest").GetComponent<Interactable>();
        // Each pool holds one item so drops can be counted by tier. 1000 draws should give about
        // 600, 300 and 100, within 50, 50 and 30.
        chest.commonItems = new[] { Prefabs.Loot("Coffee") };
        chest.rareItems = new[] { Prefabs.Loot("Bomb") };
        chest.legendaryItems = new[] { Prefabs.Loot("Croissant") };
        for (int i = 0; i < 1000; i++) chest.SpawnRandomItem();
        ILookup<string, ItemPickup> drops = H.All<ItemPickup>().ToLookup(p => p.item.itemName);
        Assert.InRange(drops["Coffee"].Count(), 550, 650);
        Assert.InRange(drops["Bomb"].Count(), 250, 350);
        Assert.InRange(drops["Croissant"].Count(), 70, 130);
    }

    [Fact]
    public void TheCurseMenuSwapsAnItemForItsCursedVersion()
    {
        H.Start("Tutorial");
        // Coffee is given too, but the menu offers only HealthUp and DamageUp, in that order.
        H.Give("HealthUp", 2);
        H.Give("DamageUp");
        H.Give("Coffee");
        GameObject shrine = Beside(Prefabs.CursedRoom, "CursedShrine");
        H.Tap(KeyCode.E);
        H.Run(0.1f);
        // Time stops while the menu is open. Choosing DamageUp removes it, adds CursedDamage,
        // resumes time and clears the buttons.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "HealthUp", "DamageUp" }, H.All<CurseButton>().Select(b => b.spriteToSet.sprite.name));
        Host.Click("DamageUp");
        H.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(H.Get<CurseButton>());
        Assert.Equal(0, H.Count("DamageUp"));
        Assert.Equal(1, H.Count("CursedDamage"));

        // Reopened, the menu offers only HealthUp, and Close resumes time without a swap.
        H.Tap(KeyCode.E);
        H.Run(0.1f);
        Assert.Equal(new[] { "HealthUp" }, H.All<CurseButton>().Select(b => b.spriteToSet.sprite.name));
        Host.Click("Close");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(H.Get<CurseButton>());
    }

    [Fact]
    public void TheCursedShrineOpensThreeTimesAtMost()
    {
        H.Start("Tutorial");
        H.Give("HealthUp", 5);
        GameObject shrine = Beside(Prefabs.CursedRoom, "CursedShrine");
        // Each of the three rounds curses one of the five HealthUps. A fourth E neither prompts
        // nor pauses, and two HealthUps remain.
        for (int i = 0; i < 3; i++)
        {
            H.Tap(KeyCode.E);
            H.Run(0.1f);
            Host.Click("HealthUp");
        }
        H.Run(0.1f);
        Assert.False(Prompted(shrine));
        H.Tap(KeyCode.E);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, H.Count("HealthUp"));
    }

    [Fact]
    public void TouchingLootPicksItUpAndKeysAreCounted()
    {
        H.Start("Tutorial");
        // Both pickups spawn at the origin and are expected to be collected at once. The key shows
        // as 1 in KeyDisplay and Coffee's card title appears.
        H.Spawn(Prefabs.Loot("Coffee"), 0, 0);
        H.Spawn(Prefabs.Loot("Key"), 0, 0);
        H.Run(0.1f);
        Assert.Equal(1, H.Count("Coffee"));
        Assert.Empty(H.All<ItemPickup>());
        Assert.True(H.Get<KeyDisplay>().HasKey(1));
        Assert.Equal("1", H.Get<KeyDisplay>().KeyText.text);
        Assert.Equal("Coffee", H.Get<SplashText>().titleText.text);
    }

    [Fact]
    public void TitleCardsFadeInHoldAndFadeOutOneAtATime()
    {
        H.Start("Tutorial");
        SplashText splash = H.Get<SplashText>();
        SplashText.EnqueueSplashText("First", "one", Make.Art("Coffee"));
        SplashText.EnqueueSplashText("Second", "two", null);
        // Half a second in, the first card is half faded in, with alpha between 0.4 and 0.6. By
        // 5.5 s it is fully shown, at 6.5 s it still reads First but is fading, and by 7.5 s
        // Second has replaced it.
        H.Run(0.5f);
        Assert.Equal("First", splash.titleText.text);
        Assert.Equal("Coffee", splash.splashImage.sprite.name);
        Assert.InRange(splash.titleText.color.a, 0.4f, 0.6f);
        H.Run(5);
        Assert.Equal(1, splash.subtitleText.color.a);
        H.Run(1);
        Assert.Equal("First", splash.titleText.text);
        Assert.InRange(splash.titleText.color.a, 0.1f, 0.9f);
        H.Run(1);
        Assert.Equal("Second", splash.titleText.text);
        SplashText.EnqueueSplashText("Third", "", null);
        // Resetting drops the queued Third, so Second's text is still shown eight seconds later.
        SplashText.ResetSplashQueue();
        H.Run(8);
        Assert.Equal("Second", splash.titleText.text);
        SplashText.EnqueueSplashText("Fourth", "", null);
        SplashText.EnqueueSplashText("Fifth", "", null);
        H.Run(0.5f);
        // Heavy damage lands while Fourth shows, and a fresh SplashText lookup is then expected to
        // read Fifth.
        H.Health.TakeDamage(20);
        H.Run(0.5f);
        Assert.Equal("Fifth", H.Get<SplashText>().titleText.text);
    }
}
