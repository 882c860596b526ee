/*
 * Drives the game through the host's text commands (click, wait, swipe, trigger, key, push, ad,
 * tester, show) and checks the effects in PlayerPrefs, in the game's statics and in the text the
 * commands print. The constructor wipes PlayerPrefs and resets every static a test can change,
 * then calls Program.Start, so each test starts from a first launch. Run joins the output of every
 * command, so asserts can search one string. The helpers Play and GiveUp replay the sequences many
 * tests share. The tests share these statics and the stored prefs, which is why the assembly
 * attribute turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, driven through the host's commands as a player would. Each test starts from a
/// fresh engine at the menu, empty PlayerPrefs and the game's statics as at launch.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Ends 600 units from its start in y; the theory below shows that 100 units in that direction
    /// flips and 90 does not.
    /// </summary>
    const string Flip = "swipe 540 300 560 900";

    /// <summary>
    /// The resets must come before Program.Start, or the start would see the last test's coins,
    /// character and billing answers instead of a first launch.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.player = 1;
        Player.startcount = 1;
        Advertisement.isInitialized = false;
        Advertisement.nextResult = ShowResult.Finished;
        GoogleIAB.answerPaid = false;
        PlayGameServices.bestScores.Clear();
        Program.Start();
    }

    /// <summary>
    /// Concat pulls every Select result in order, so each command runs before the next and all of
    /// their output is returned.
    /// </summary>
    static string Run(params string[] commands) => string.Concat(commands.Select(Program.Run));
    static int Coins => PlayerPrefs.GetInt("Coins");
    static Player P => Player.instance;
    /// <summary>
    /// The one-second wait covers the half second between the Play click and the game scene
    /// loading.
    /// </summary>
    static void Play() => Run("click MenuActions Play", "wait 1");
    /// <summary>
    /// SaveClose loads the results scene between 0.9 and 1.1 seconds later, so 1.4 seconds is
    /// enough for it to arrive.
    /// </summary>
    static string GiveUp() => Run("trigger enter Deadtrigger", "click SaveClose", "wait 1.4");

    // Menu

    [Fact]
    public void FirstStartSetsUpOnceAndPopsTheTitle()
    {
        // A first start unlocks character 1, sets the best score to 0 and gives 20 coins.
        Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(20, Coins);
        Assert.Contains("Title: title (scale 0)", Run("show"));
        // The title starts at scale 0 and is at full scale within 0.6 seconds.
        Assert.Contains("Title: title (scale 1)", Run("wait 0.6", "show"));
        // Restarting with 5 coins stored keeps 5, so the first-start grant runs once; the volume
        // is 1 again even though the sound click had muted it.
        PlayerPrefs.SetInt("Coins", 5);
        Run("click MenuActions sound");
        Program.Start();
        Assert.Equal(5, Coins);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void PlayHidesTheExtraButtonsAndLoadsTheGameHalfASecondLater()
    {
        // The scene is still 0 at 0.4 seconds and is 1 at 0.6 seconds.
        Run("click MenuActions Play", "wait 0.4");
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(PlusButtonsAPIExample.mee.shown);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        Assert.Contains("SoundButton: son", Run("click MenuActions sound", "show"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("SoundButton: soff", Run("click MenuActions sound", "show"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void BackKeyShowsTheExitDialogThatBlocksTheMenu()
    {
        // While the exit dialog is up, the sound click leaves the volume at 1.
        Assert.Contains("ExitPanel: exitpanel (scale 1.2)", Run("key Escape", "show"));
        Run("click MenuActions sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("ExitPanel: exitpanel (scale 0)", Run("click MenuActions no", "show"));
        Run("click MenuActions yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StoreAsksBillingForEachPackAndShowsPaidCoinsAtOnce()
    {
        // The sound click while the store is open leaves the volume at 1, so the store blocks the
        // menu buttons.
        var shown = Run("click MenuActions store", "wait 0.6", "show");
        Assert.Contains("StoreCoins: 20 (scale 1)", shown);
        Assert.Contains("Price6: BUY", shown);
        Run("click MenuActions sound");
        Assert.Equal(1, AudioListener.volume);
        // Billing is asked for the SKU at index i of allSkus for each pack; with no payment, every
        // pack leaves the coins at 20.
        for (int i = 1; i <= 6; i++)
            Assert.Contains(InAppPurchaseManager.allSkus[i] + " was not paid", Run("click StoreActions Buy" + i));
        Assert.Equal(20, Coins);
        GoogleIAB.answerPaid = true;
        // Pack 2, once paid, adds 250: 20 becomes 270, and the count shows at once.
        Assert.Contains("StoreCoins: 270", Run("click StoreActions Buy2", "show"));
        Assert.DoesNotContain("StoreCoins", Run("click StoreActions storeclose", "wait 0.6", "show"));
    }

    [Fact]
    public void NoAdsPurchaseMakesTheAdSdkSkipPageAds()
    {
        // allSkus[0] is the SKU the noads button asks for.
        Assert.Contains(InAppPurchaseManager.allSkus[0] + " was not paid", Run("click MenuActions noads"));
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        GoogleIAB.answerPaid = true;
        Run("click MenuActions noads");
        // After a paid purchase NoAds is 1, and gameConfigs.runActions then skips the menu ad
        // printed by the next start.
        Assert.Contains("skips the menu ad", Program.Start());
    }

    [Fact]
    public void MenuSubmitsTheBestScoreAndOpensLeaderboardAndAchievements()
    {
        // Dummy is set together with BestScore before the restart, which then submits 7 to the
        // leaderboard.
        PlayerPrefs.SetInt("Dummy", 1);
        PlayerPrefs.SetInt("BestScore", 7);
        Program.Start();
        Assert.Equal(7, PlayGameServices.bestScores[GSConfig.LeaderBoardID]);
        Assert.Contains(GSConfig.LeaderBoardID + ": 7", Run("click MenuActions leaderboard"));
        Assert.Contains("achievements shown", Run("click MenuActions achievements"));
    }

    [Fact]
    public void RateMoreGamesAndShareOpenTheirPages()
    {
        Assert.Contains("open market://details?id=", Run("click MenuActions rate"));
        Assert.Contains("open market://search?q=pub:", Run("click MenuActions moregames"));
        var share = Run("click MenuActions share");
        Assert.Contains("EXTRA_SUBJECT, Water Bottle Flip Challenge", share);
        Assert.Contains("EXTRA_TEXT, https://play.google.com/store/apps/details?id=", share);
        Play();
        Assert.Contains("open market://search?q=pub:", Run("click MoreGames"));
    }

    // Game

    [Fact]
    public void LockedCharacterShowsItsPriceKeepsAcrossScenesAndCannotFlip()
    {
        Play();
        Run("click Right");
        // Character 2 is locked and costs 50.
        Assert.Contains("BuyPrice: 50", Run("show"));
        Assert.DoesNotContain("sound swipe", Run(Flip, "wait 3"));
        // GameManager.player is static, so after the scene reloads it still holds 2 and the price
        // shows again.
        Run("click Retry", "wait 1.2");
        Assert.Equal(2, GameManager.player);
        Assert.Contains("BuyPrice: 50", Run("show"));
    }

    [Fact]
    public void CharacterChoiceStaysBetweenOneAndTwelve()
    {
        Play();
        // Thirteen clicks are more than the eleven steps between 1 and 12, so the choice must stop
        // at each end.
        for (int i = 0; i < 13; i++) Run("click Right");
        Assert.Equal(12, GameManager.player);
        for (int i = 0; i < 13; i++) Run("click Left");
        Assert.Equal(1, GameManager.player);
    }

    [Fact]
    public void BuyingACharacterSpendsCoinsOrOpensTheStore()
    {
        Play();
        // With 20 coins, the 50-coin character opens the store and costs nothing.
        Run("click Right", "click BuyNew");
        Assert.True(P.storeobj.activeSelf);
        Assert.Equal(20, Coins);
        PlayerPrefs.SetInt("Coins", 60);
        // With 60 coins the purchase succeeds: 60 minus 50 leaves 10.
        Run("click BuyNew");
        Assert.Equal(10, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Player2"));
        Assert.DoesNotContain("BuyPrice", Run("show"));
    }

    [Fact]
    public void FlipLandsAboutTwoSecondsLaterScoringAndPaying()
    {
        Play();
        Assert.Contains("sound swipe", Run(Flip));
        Assert.False(GameManager.instance.players[1].activeSelf);
        Assert.False(GameManager.instance.rightimg.gameObject.activeSelf);
        Run("wait 1.5");
        Assert.Equal(0, GameManager.score);
        // Pressing the mouse during the flight and releasing it only after the landing must not
        // start a flip; the three-second wait afterwards checks that no swipe sound plays.
        Input.mouseDown = true; // pressed in flight, released after the landing: no new flip
        Engine.Frame();
        Run("wait 1");
        // The landing comes between 1.5 and 2.5 seconds after the swipe: score 1, one coin (20
        // becomes 21) and a new best.
        Assert.Equal(1, GameManager.score);
        Assert.Equal(21, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        // sceneobjs[1] is the next platform, which must be placed between 1.5 and 3.2 in y.
        Assert.InRange(P.sceneobjs[1].transform.position.y, 1.5f, 3.2f);
        Input.mouseUp = true;
        Engine.Frame();
        Assert.DoesNotContain("sound swipe", Run("wait 3"));
    }

    [Theory]
    [InlineData("swipe 540 300 540 390", 0)]
    [InlineData("swipe 540 300 540 400", 1)]
    [InlineData("swipe 540 900 560 300", 0)]
    public void OnlyAnUpwardSwipeLongerThanFivePercentFlips(string swipe, int score)
    {
        Play();
        Run(swipe, "wait 3");
        Assert.Equal(score, GameManager.score);
    }

    [Fact]
    public void TiltedLandingScoresTwoAndNoCoin()
    {
        Play();
        Run(Flip, "wait 1");
        // Turning the bottle 90 degrees on z in mid-flight makes the landing score 2 and pay no
        // coin, so the coins stay at 20.
        P.player.transform.eulerAngles = new Vector3(0, 0, 90);
        Run("wait 2");
        Assert.Equal(2, GameManager.score);
        Assert.Equal(20, Coins);
    }

    [Fact]
    public void PlatformsDrawTheirKindTurnSolidAndCarryTheBottleWhenSliding()
    {
        Play();
        Run(Flip, "wait 3");
        var cube = P.sceneobjs[1].GetComponent<IceCube>();
        // Only a platform whose no is 4 shows its ice, and only a no of 3 narrows obj to 0.6 in x.
        Assert.Equal(cube.no == 4, cube.ice.activeSelf);
        Assert.Equal(cube.no == 3 ? 0.6f : 1f, cube.obj.transform.localScale.x, 3);
        Assert.Null(cube.effect.GetComponent<DestroyObject>());
        // Leaving the platform's collider makes it a trigger for a moment: it is a trigger at 0.1
        // seconds and solid again by 0.2 seconds.
        Run("trigger exit obj", "wait 0.1");
        Assert.True(cube.obj.GetComponent<Collider>().isTrigger);
        Run("wait 0.1");
        Assert.False(cube.obj.GetComponent<Collider>().isTrigger);
        // A platform set to no 2 makes the bottle a child of the platform's obj on landing and
        // moves it in x, with obj staying within 0.52 of its centre.
        cube.no = 2;
        Run(Flip, "wait 3");
        Assert.Same(cube.obj.transform, P.player.transform.parent);
        var x = P.player.transform.position.x;
        Run("wait 0.2");
        Assert.NotEqual(x, P.player.transform.position.x);
        Assert.InRange(cube.obj.transform.localPosition.x, -0.52f, 0.52f);
    }

    [Fact]
    public void FallShowsTheRevivePanelAndHidesTheBottle()
    {
        Play();
        // A fall plays the fail sound and offers the revive for 10 coins, while the bottle is
        // hidden only after 0.6 seconds.
        Assert.Contains("sound fail", Run("trigger enter Deadtrigger"));
        Assert.Contains("RevivePrice: 10", Run("show"));
        Assert.True(P.player.activeSelf);
        Run("wait 0.6");
        Assert.False(P.player.activeSelf);
    }

    [Fact]
    public void RevivePriceRisesAndStopsAtTheSeventh()
    {
        Play();
        PlayerPrefs.SetInt("Coins", 1000);
        var prices = new List<string>();
        for (int i = 0; i < 8; i++)
        {
            Run("trigger enter Deadtrigger", "wait 0.6");
            prices.Add(P.notext.text);
            Run("click SaveMe");
        }
        // The price rises by 10 per revive up to 70 and then stays there; eight revives cost
        // 10+20+…+70+70 = 350, so 1000 becomes 650.
        Assert.Equal(new[] { "10", "20", "30", "40", "50", "60", "70", "70" }, prices);
        Assert.Equal(650, Coins);
    }

    [Fact]
    public void ReviveWithCoinsPutsTheBottleBackOrOpensTheStore()
    {
        Play();
        // The first revive costs 10 (20 becomes 10) and puts the bottle 0.5 above startobj.
        Run("trigger enter Deadtrigger", "wait 0.6", "click SaveMe");
        Assert.Equal(10, Coins);
        Assert.False(P.saveobj.activeSelf);
        Assert.True(P.player.activeSelf);
        Assert.Equal(P.startobj.transform.position.y + 0.5f, P.player.transform.position.y);
        // With 10 coins left, the 20-coin revive opens the store and spends nothing.
        Run("trigger enter Deadtrigger", "wait 0.6", "click SaveMe");
        Assert.Equal(10, Coins);
        Assert.True(P.storeobj.activeSelf);
    }

    [Fact]
    public void VideoRevivesOnlyWhenFinishedAndTwiceAtMost()
    {
        Play();
        // The first video request leaves the revive panel up; so does one after an ad reported as
        // Skipped.
        Run("trigger enter Deadtrigger", "click NewSaveMe");
        Assert.True(P.saveobj.activeSelf);
        Run("click SaveClose", "wait 1.2", "click CompleteActions retry", "wait 0.6");
        Run("trigger enter Deadtrigger", "wait 0.6", "ad Skipped", "click NewSaveMe");
        Assert.True(P.saveobj.activeSelf);
        // From here each ad reports Finished; after two video revives, the next fall has loaded
        // scene 2 within 0.6 seconds.
        Run("ad Finished");
        for (int i = 0; i < 2; i++)
        {
            Run("click NewSaveMe");
            Assert.False(P.saveobj.activeSelf);
            Assert.True(P.player.activeSelf);
            Run("trigger enter Deadtrigger", "wait 0.6");
        }
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void GivingUpLoadsLevelCompleteASecondLater()
    {
        Play();
        // Scene 2 has not loaded after 0.9 seconds but has after 1.1 seconds.
        Run("trigger enter Deadtrigger", "click SaveClose", "wait 0.9");
        Assert.Equal(1, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void PauseResumesRetriesAndGoesHome()
    {
        Play();
        Run("click GameActions pause", "wait 0.6");
        Assert.True(GameManager.instance.pauseobj.activeSelf);
        // Pausing freezes scaled time; Escape resumes it and a second Escape pauses again.
        Assert.Equal(0, Time.timeScale);
        Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Run("key Escape", "wait 0.6");
        Assert.Equal(0, Time.timeScale);
        var game = GameManager.instance;
        // Retry reloads the scene, so GameManager.instance is a new object and its pause panel
        // starts hidden.
        Run("click Retry", "wait 1.1");
        Assert.NotSame(game, GameManager.instance);
        Assert.False(GameManager.instance.pauseobj.activeSelf);
        Run("key Escape", "wait 0.6", "click Home", "wait 0.6");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void NoPauseWhileTheRevivePanelShows()
    {
        Play();
        // While the revive panel is up, neither the pause button nor Escape pauses.
        Run("trigger enter Deadtrigger", "click GameActions pause", "key Escape", "wait 0.6");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.instance.pauseobj.activeSelf);
    }

    // LevelComplete

    [Fact]
    public void ResultsShowScoresPanelAndSubmitTheBest()
    {
        Play();
        Run(Flip, "wait 3");
        // panelindex is read before GiveUp; the results must show the panel numbered one above it.
        var panel = "Panel: panel" + (GameManager.panelindex + 1);
        // The results scene asks the ad SDK for ad 2 on the levelcomplete page.
        Assert.Contains("ad 2 for the levelcomplete page", GiveUp());
        var shown = Run("show");
        Assert.Contains("Score: 1 (", shown);
        Assert.Contains("Best: 1 (", shown);
        Assert.Contains(panel, shown);
        Assert.Equal(1, PlayGameServices.bestScores[GSConfig.LeaderBoardID]);
        Assert.True(Advertisement.isInitialized);
    }

    [Fact]
    public void LevelCompleteActions()
    {
        Play();
        GiveUp();
        // A finished video pays 10 (20 becomes 30) with a toast; a skipped one pays nothing.
        Assert.Contains("toast Congratulations! +10", Run("click CompleteActions video"));
        Assert.Equal(30, Coins);
        Run("ad Skipped", "click CompleteActions video");
        Assert.Equal(30, Coins);
        Assert.Contains("open market://details?id=", Run("click CompleteActions rate"));
        Assert.Contains("EXTRA_SUBJECT, Water Bottle Flip Challenge", Run("click CompleteActions share"));
        Assert.Contains("open market://search?q=pub:", Run("click CompleteActions moregames"));
        Run("click CompleteActions retry", "wait 0.6");
        Assert.Equal(1, Application.loadedLevel);
        GiveUp();
        Run("click CompleteActions home", "wait 0.6");
        Assert.Equal(0, Application.loadedLevel);
        Play();
        GiveUp();
        // Escape on the results scene goes back to the menu.
        Run("key Escape", "wait 0.6");
        Assert.Equal(0, Application.loadedLevel);
    }

    // Push and reminders

    [Fact]
    public void OpenedPushRewardsCoinsAndTrainsOnlyWhenInactiveWithData()
    {
        // An opened push with coins=5 adds them (20 becomes 25) and shows a toast.
        Assert.Contains("toast 5 Coins added", Run("push coins=5"));
        Assert.Equal(25, Coins);
        Run("push train=3");
        // train=3 sets the character at zero-based index 3 of the stored train string.
        Assert.Equal("1001000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
        Run("push");
        // Calling the handler directly with its last argument true and a coins entry adds nothing,
        // leaving 25.
        OneSignal.handler("", new Dictionary<string, object> { ["coins"] = "5" }, true);
        Assert.Equal(25, Coins);
    }

    [Fact]
    public void TesterReportSetsThePushTag()
    {
        // The SDK's tester report is stored as the push tag testertimuz, as "1" or "0".
        Run("tester 1");
        Assert.Equal("1", OneSignal.tags["testertimuz"]);
        Run("tester 0");
        Assert.Equal("0", OneSignal.tags["testertimuz"]);
    }

    [Fact]
    public void FiveRemindersAreSetAnewAtEachStart()
    {
        var first = LocalNotification.scheduled.ToList();
        // The five reminders fall 3, 6, 9, 12 and 15 days ahead (259200 seconds is 3 × 86400),
        // each with its own id and non-empty text.
        Assert.Equal(new[] { 259200, 518400, 777600, 1036800, 1296000 }, first.Select(r => r.seconds));
        Assert.Equal(5, first.Select(r => r.id).Distinct().Count());
        Assert.DoesNotContain(first, r => string.IsNullOrEmpty(r.text));
        // A restart replaces the five reminders rather than adding five more; the new ids all
        // exceed the old ones, and the highest is stored in wklyNotificationID.
        Program.Start();
        Assert.Equal(5, LocalNotification.scheduled.Count);
        Assert.True(LocalNotification.scheduled.Min(r => r.id) > first.Max(r => r.id));
        Assert.Equal(LocalNotification.scheduled.Max(r => r.id), PlayerPrefs.GetInt("wklyNotificationID"));
    }
}
