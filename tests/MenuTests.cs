/*
 * Checks behaviour outside the match: the video and interstitial ads, the back key, the rate
 * dialog, trophy locks, Global's scoreboard references, level loading and the slide-in sequences
 * of the single-player and stadium menus. The tests send the messages the UI would send (OnStar,
 * OnRate, OnDismiss, OnAnimationEnd and others). Results are read from sprite names, active flags,
 * local positions, particle state and log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void VideoAdShowsOncePerRequest()
    {
        StartGame();
        Host.Run(1f);
        Assert.DoesNotContain("[Advertisement] video ad shown", log);

        // Setting ShowVideo asks for one ad: within the next second exactly one is logged and the
        // flag is cleared.
        ADSVideo.ShowVideo = true;
        Host.Run(1f);
        Assert.Single(log, line => line == "[Advertisement] video ad shown");
        Assert.False(ADSVideo.ShowVideo);
    }

    [Fact]
    public void BackKeyShowsTheLoadedAdThenQuits()
    {
        StartGame();
        Host.Step();
        // The first back press, one frame after start, shows the loaded ad instead of quitting;
        // the second one requests quit.
        Host.KeyUp(KeyCode.Escape);
        Assert.Contains("[StartApp] ad shown", log);
        Assert.False(Application.quitRequested);

        Host.KeyUp(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void RateDialogLightsStarsOpensTheRightLinkAndCloses()
    {
        StartGame();
        GameObject dialog = Host.Find("RateDialog");
        RateMe rate = dialog.GetComponent<RateMe>();
        dialog.SetActive(true);
        // The dialog opens showing the rate sprite and four lit stars out of five.
        Assert.Equal("rate", rate.rateSprite.spriteName);
        Assert.Equal(new[] { "yellow star", "yellow star", "yellow star", "yellow star", "dull star" }, rate.StarSprites.Select(s => s.spriteName));

        // Choosing star 2 lights two stars and switches the sprite to contact, so OnRate opens a
        // mailto link. Hovering star 5 brings back rate, and OnRate then opens the store page.
        dialog.SendMessage("OnStar", Host.Find("2"));
        Assert.Equal("contact", rate.rateSprite.spriteName);
        Assert.Equal(2, rate.StarSprites.Count(s => s.spriteName == "yellow star"));
        // The header is hidden first to show that closing the dialog turns it back on.
        GameManager._instance.panelHeader.SetActive(false);
        dialog.SendMessage("OnRate");
        Assert.StartsWith("[Application] open URL mailto:", log.Last());
        Assert.False(dialog.activeSelf);
        Assert.True(GameManager._instance.panelHeader.activeSelf);

        dialog.SetActive(true);
        dialog.SendMessage("OnStarHover", Host.Find("5"));
        Assert.Equal("rate", rate.rateSprite.spriteName);
        dialog.SendMessage("OnRate");
        Assert.StartsWith("[Application] open URL https://play.google.com/store/apps/details", log.Last());

        // In level 1, dismissing the dialog shows the game-over panel and hides the dialog.
        Application.LoadLevel(1);
        Host.Find("RateDialog").SetActive(true);
        Host.Find("RateDialog").SendMessage("OnDismiss");
        Assert.True(GameManager._instance.panelGameOver.activeSelf);
        Assert.False(Host.Find("RateDialog").activeSelf);
    }

    [Fact]
    public void TrophiesUnlockByAchievementSet()
    {
        StartGame();
        AchievementSet shelf = Get<AchievementSet>("TrophyShelf");
        string[] locks = { "FirstBasketLock", "PerfectShotLock", "TimeTrialWinLock" };
        // PerfectShot is set, yet achievement set 0 keeps all three locks shown. Set 1 hides only
        // PerfectShotLock, and set 2 hides them all.
        PlayerPrefs.SetInt("PerfectShot", 1);

        shelf.SetTrophies();
        Assert.All(locks, name => Assert.True(Host.Find(name).activeSelf));

        PlayerPrefs.SetInt("BBCurrentAchievmentSet", 1);
        shelf.SetTrophies();
        Assert.Equal(new[] { true, false, true }, locks.Select(name => Host.Find(name).activeSelf));

        PlayerPrefs.SetInt("BBCurrentAchievmentSet", 2);
        shelf.SetTrophies();
        Assert.All(locks, name => Assert.False(Host.Find(name).activeSelf));
    }

    [Fact]
    public void ScoreboardIsReachableThroughGlobal()
    {
        StartGame();
        Assert.Same(Get<UILabel>("BoardLabel"), Global.BOARD_LABEL);
        Assert.Same(Get<UILabel>("BoardSprite"), Global.BOARD_SPRITE);
        Assert.Same(Host.Find("BoardPowerUp"), Global.BOARD_POWERUP);
    }

    [Fact]
    public void LevelLoadKeepsOnlyDontDestroyObjects()
    {
        StartGame();
        GameObject services = Host.Find("Services");
        GameObject hoop = Host.Find("Hoop");
        Application.LoadLevel(1);
        // A destroyed Unity object compares as false, so the hoop is gone, while Services survives
        // with a single FacebookManager.
        Assert.False(hoop);
        Assert.True(services);
        Assert.Single(Object.FindObjectsOfType<FacebookManager>());
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SinglePlayerMenuSlidesPanelsInTurn()
    {
        StartGame();
        GameObject menu = Host.Find("SinglePlayerMenu");
        AnimationEventListner listener = menu.GetComponent<AnimationEventListner>();
        Transform[] panels = listener.ObjectAnimations.Select(p => p.transform).ToArray();
        ParticleSystem[] particles = listener.ParticlesSinglePlayer.Select(p => p.GetComponent<ParticleSystem>()).ToArray();
        Host.Step();
        menu.SetActive(true);

        // Panel 0 is still at its start at 0.45 seconds and lands by 0.75, together with its
        // particles and the collision sound. Panel 1 is then at the place it is put back to when
        // the menu is disabled. Panel 3 lands by 2.25 seconds, and all particles have stopped by
        // 3.25.
        Host.Run(0.45f);
        Assert.Equal(new Vector3(-1100f, 387f, 0f), panels[0].localPosition);
        Host.Run(0.3f);
        Assert.Equal(new Vector3(-182.25f, 387f, 0f), panels[0].localPosition);
        Assert.True(particles[0].isPlaying);
        Assert.True(SoundManager.instance.level_collision.isPlaying);
        Assert.Equal(new Vector3(1053.205f, 7.687f, 0f), panels[1].localPosition);
        Host.Run(1.5f);
        Assert.Equal(new Vector3(83.9f, -283f, 0f), panels[3].localPosition);
        Assert.True(particles[3].isPlaying);
        Host.Run(1f);
        Assert.All(particles, p => Assert.False(p.isPlaying));

        // Disabling the menu puts panel 1 back at (1053.205, 7.687).
        menu.SetActive(false);
        Assert.Equal(new Vector3(1053.205f, 7.687f, 0f), panels[1].localPosition);

        menu.SetActive(true);
        Host.Run(0.75f);
        // Sending OnAnimationEnd at 0.75 seconds leaves panel 0 where it landed and panel 1 at
        // (1053.205, 7.687) for the next 2.5 seconds.
        menu.SendMessage("OnAnimationEnd");
        Host.Run(2.5f);
        Assert.Equal(new Vector3(-182.25f, 387f, 0f), panels[0].localPosition);
        Assert.Equal(new Vector3(1053.205f, 7.687f, 0f), panels[1].localPosition);
    }

    [Fact]
    public void StadiumMenuShowsTheLockAndSlidesPanels()
    {
        StartGame();
        GameObject menu = Host.Find("StadiumMenu");
        EnvironmentAnimation stadium = menu.GetComponent<EnvironmentAnimation>();
        Transform[] panels = stadium.ObjectAnimations.Select(p => p.transform).ToArray();
        Host.Step();
        menu.SetActive(true);
        // The lock sprite shows while StadiumUnlocked is unset and is hidden one frame after it is
        // set to 1.
        Assert.True(stadium.LockedSprite.activeSelf);

        // Panel 2 lands by 2 seconds with its particles playing, and they stop within the next
        // second.
        Host.Run(2f);
        Assert.Equal(new Vector3(-176.6125f, -325.5673f, 0f), panels[2].localPosition);
        Assert.True(stadium.ParticlesSinglePlayer[2].GetComponent<ParticleSystem>().isPlaying);
        Host.Run(1f);
        Assert.False(stadium.ParticlesSinglePlayer[2].GetComponent<ParticleSystem>().isPlaying);
        PlayerPrefs.SetInt("StadiumUnlocked", 1);
        Host.Step();
        Assert.False(stadium.LockedSprite.activeSelf);

        menu.SetActive(false);
        // Disabling the menu moves panel 2 to (-1056.883, -149.7418).
        Assert.Equal(new Vector3(-1056.883f, -149.7418f, 0f), panels[2].localPosition);

        menu.SetActive(true);
        Host.Run(0.75f);
        // After OnAnimationEnd at 0.75 seconds, panels 0 and 1 are still at these positions 2.5
        // seconds later.
        menu.SendMessage("OnAnimationEnd");
        Host.Run(2.5f);
        Assert.Equal(new Vector3(-176.6125f, 403.3445f, 0f), panels[0].localPosition);
        Assert.Equal(new Vector3(1085.1f, 132.1158f, 0f), panels[1].localPosition);
    }
}
