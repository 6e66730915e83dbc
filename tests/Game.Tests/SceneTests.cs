/*
 * Checks scene flow. Play must start a fresh tutorial run, and the tutorial's end shows a loading
 * screen before Stage loads. An unbroken R hold reloads the scene, one SavedStats object carries
 * health across loads, and Escape pauses and resumes. Each test starts from a named scene through
 * H.Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu, the tutorial's end, the reset, the saved health and the pause.</summary>
public class SceneTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void PlayStartsTheTutorialWithAFreshRun()
    {
        H.Start("Menu");
        // Stale state (an item, health 2 and a queued card) is set up first, so the asserts after
        // Play prove that Play clears each one.
        H.Give("Coffee");
        SavedStats.Instance.SetPlayerHealth(2);
        SplashText.EnqueueSplashText("Old card", "", null);
        Host.Click("Play");
        H.Run(0.2f);
        Assert.Equal("Tutorial", Scene);
        Assert.Empty(ItemManager.Instance.GetAllItems());
        Assert.Equal(6, H.Health.GetCurrentHealth());
        Assert.Equal("", H.Get<SplashText>().titleText.text);
    }

    [Fact]
    public void TheTutorialsEndShowsTheLoadingScreenThenLoadsTheStage()
    {
        H.Start("Tutorial");
        H.Give("Coffee");
        GameObject loading = H.Get<LoadingScreenFinder>().loadingScreen;
        H.PlaceAt(H.Player, 0, 20);
        H.Run(0.5f);
        Assert.True(loading.activeSelf);
        Assert.True(H.Triggered(loading, "Appear"));
        Assert.Equal("Tutorial", Scene);
        // Half a second in, the loading screen is up but the scene is still Tutorial. After 0.6 s
        // more, 1.1 s in all, the scene is Stage.
        H.Run(0.6f);
        Assert.Equal("Stage", Scene);
        Assert.Equal(0, H.Count("Coffee"));
    }

    [Fact]
    public void HoldingRForFiveSecondsReloadsTheScene()
    {
        H.Start("Tutorial");
        GameObject first = H.Player;
        // The two 4.5 s holds add up past five seconds, yet the player survives, so the hold must
        // be unbroken.
        H.Hold(KeyCode.R, 4.5f);
        H.Hold(KeyCode.R, 4.5f);
        Assert.True(first != null);
        H.Hold(KeyCode.R, 5.1f);
        H.Run(0.1f);
        // Unity's overloaded == reports a destroyed object as null, so this shows the reload
        // destroyed the old player.
        Assert.True(first == null);
        Assert.NotNull(H.Player);
    }

    [Fact]
    public void OneSavedStatsCarriesTheHealthAcrossLoads()
    {
        H.Start("Menu");
        SavedStats saved = SavedStats.Instance;
        Host.Click("Play");
        H.Run(0.2f);
        // The same instance after the load, and only one in the scene, means it survived with no
        // duplicate made.
        Assert.Same(saved, SavedStats.Instance);
        Assert.Single(H.All<SavedStats>());
        saved.SetPlayerHealth(3);
        SceneManager.LoadScene("Stage");
        H.Run(0.2f);
        Assert.Equal(3, H.Health.GetCurrentHealth());
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        H.Start("Tutorial");
        MapToggle map = H.Get<MapToggle>();
        GameObject pauseCanvas = H.Get<PauseMenu>().pauseCanvas, curseUI = H.Get<PauseMenu>().CurseUI;
        // The map and the curse UI are switched on first, so the asserts show that pausing hides
        // the curse UI but leaves the map on.
        H.Tap(KeyCode.M);
        curseUI.SetActive(true);
        H.Tap(KeyCode.Escape);
        Assert.True(pauseCanvas.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(map.isMainOn());
        Assert.False(curseUI.activeSelf);
        Assert.False(H.Get<PlayerDash>().enabled);
        // A click while paused must not create a sword hit.
        H.Tap(KeyCode.Mouse0);
        Assert.Null(H.Get<SwordHit>());
        H.Tap(KeyCode.Escape);
        Assert.False(pauseCanvas.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(H.Get<PlayerDash>().enabled);
    }
}
