using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests
{
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Near(float x, float y, Vector3 actual)
    {
        Assert.Equal(x, actual.x, 2);
        Assert.Equal(y, actual.y, 2);
    }

    static string Stars(string level) => "CollectedStars=" + new string('3', int.Parse(level));

    [Fact]
    public void LevelStartsWithItsNumberLimitsCountdownAndScaledBackground_SkipOnlyOnTheNewest()
    {
        using var game = Session.AtLevel(5, "LastUnlockedLevel=5", Stars("5"));
        Assert.NotNull(GameObject.Find("Level(Clone)"));
        Assert.Equal(("5", "0 / 2"), (Session.Shown("LevelNumber"), Session.Shown("LineCounter")));
        Assert.InRange(float.Parse(Session.Shown("Time")), 9.8f, 9.95f);
        game.Run("wait 1");
        Assert.InRange(float.Parse(Session.Shown("Time")), 8.8f, 8.95f);
        Near(5.625f, 10, GameObject.Find("Background").transform.localScale);
        Assert.Null(GameObject.Find("SkipButton"));
        game.Run("click PlayModeUIController.onClickBackMenu", "wait 0.1");
        game.Play(6);
        Assert.NotNull(GameObject.Find("SkipButton"));
    }

    [Fact]
    public void APressOnEmptyScreenDrawsALineCountedOnce_APressOnAnObstacleDrawsNone()
    {
        using var game = Session.AtLevel(1);
        game.Run("press 200 700", "drag 300 700", "drag 400 654");
        var line = GameObject.Find("Line(Clone)");
        Assert.Equal("Lines", line.transform.parent.gameObject.name);
        Assert.Equal(3, line.GetComponent<LineRenderer>().numPositions);
        var points = line.GetComponent<EdgeCollider2D>().points;
        Assert.Equal(3, points.Length);
        Near(-0.729f, -1.594f, points[2]);
        Assert.Equal("1 / 1", Session.Shown("LineCounter"));
        game.Run("release", "wait 0.1", "press 540 384", "release");
        Assert.Equal(4, line.GetComponent<LineRenderer>().numPositions);
        Assert.Equal(1, GameObject.Find("Lines").transform.childCount);
        game.Run("press 200 500", "drag 250 500", "release");
        Assert.Equal(2, GameObject.Find("Lines").transform.childCount);
        Assert.Equal("2 / 1", Session.Shown("LineCounter"));
    }

    [Fact]
    public void TheBallBouncesOffItsColourALineAndAChunkAtSpeedEight()
    {
        using var game = Session.AtLevel(1);
        var body = Get<Rigidbody2D>("Ball");
        Near(0, -8, body.velocity);
        game.Run("hit Ball RedObstacle 0.6 0.8");
        Near(7.68f, 2.24f, body.velocity);
        Assert.NotNull(GameObject.Find("BounceParticle(Clone)"));
        game.Run("wait 1.1");
        Assert.Null(GameObject.Find("BounceParticle(Clone)"));
        game.Run("press 200 700", "release", "hit Ball Line(Clone) -1 0");
        Near(-7.68f, 2.24f, body.velocity);
        game.Run("hit Ball BlueObstacle", "wait 0.1", "hit Ball Chunk");
        Near(0, 8, body.velocity);
    }

    [Fact]
    public void ACrashBurstsTheBallAndRespawnsIt_BordersRespawnIt_TheRoseRespawns()
    {
        using var game = Session.AtLevel(1);
        game.Run("wait 0.5", "enter Ball Checkpoint1", "hit Ball BlueObstacle");
        var ball = GameObject.Find("Ball");
        Near(0, 1.84f, ball.transform.position);
        Near(0, -8, ball.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(GameObject.Find("Checkpoint1"));
        Assert.Null(GameObject.Find("Checkpoint2"));
        var chunks = GameObject.Find("Chunks(Clone)").transform;
        Assert.All(Enumerable.Range(0, chunks.childCount).Select(i => chunks.GetChild(i).GetComponent<Rigidbody2D>()),
            chunk => Assert.True(!chunk.isKinematic && chunk.velocity.magnitude > 0));
        game.Run("wait 2");
        Assert.Null(GameObject.Find("Chunks(Clone)"));
        game.Run("enter Ball Borders");
        Near(0, 1.84f, ball.transform.position);
        Assert.Null(GameObject.Find("Chunks(Clone)"));
        var rose = GameObject.Find("Rose").transform;
        Assert.True(rose.position.y < 4);
        game.Run("enter Rose BottomRespawner");
        Near(-2, 4, rose.position);
    }

    [Fact]
    public void CheckpointsGoInOrderAndTheLastOneEndsTheLevel()
    {
        using var game = Session.AtLevel(1);
        Assert.Contains("no active object is named Checkpoint2", game.Run("enter Ball Checkpoint2"));
        game.Run("enter Ball Checkpoint1");
        Assert.Null(GameObject.Find("Checkpoint1"));
        Assert.Contains("zrobiono screena", game.Run("enter Ball Checkpoint2"));
        Assert.Null(GameObject.Find("Ball"));
        Assert.Null(GameObject.Find("PlayMode"));
        Assert.NotNull(GameObject.Find("FinishStage"));
        Assert.True(Get<BlurOptimized>("Main Camera").enabled);
        game.Run("press 200 700", "drag 300 700", "release");
        Assert.Equal(0, GameObject.Find("Lines").transform.childCount);
    }

    [Fact]
    public void StarsAreScoredShownOneByOneAndSaved_AReplayOnlyRaisesThem()
    {
        using var game = Session.AtLevel(1);
        game.Run("wait 5", "press 200 700", "drag 250 700", "release", "press 200 500", "drag 250 500", "release");
        var printed = game.Finish();
        Assert.Contains("analytics Level_Completed_0 stars=1", printed);
        Assert.Equal(("1", "1", "1"), (game.Pref("CollectedStars"), game.Pref("StarsCounter"), game.Pref("LastUnlockedLevel")));
        Assert.Null(GameObject.Find("Star2"));
        game.Run("wait 0.5");
        Assert.Equal("emptyStar", Get<Image>("Star2").sprite.name);
        Assert.Null(GameObject.Find("Star3"));
        game.Run("wait 0.5");
        Assert.Equal(("fullStar", "emptyStar"), (Get<Image>("Star1").sprite.name, Get<Image>("Star3").sprite.name));
        Assert.StartsWith("5.", Session.Shown("TimeSummary"));
        Assert.EndsWith(" / 5", Session.Shown("TimeSummary"));
        Assert.Equal("1080x1920", Get<RawImage>("Thumbnail").texture.name);

        game.Run("click FinishStageUIController.onClickRetry", "wait 0.1");
        Assert.DoesNotContain("Level_Completed", game.Finish());
        Assert.Equal(("3", "3", "1"), (game.Pref("CollectedStars"), game.Pref("StarsCounter"), game.Pref("LastUnlockedLevel")));
        game.Run("click FinishStageUIController.onClickRetry", "wait 5.5");
        game.Finish();
        Assert.Equal(("3", "3"), (game.Pref("CollectedStars"), game.Pref("StarsCounter")));
    }

    [Fact]
    public void TheLastLevelUnlocksNoFurtherThanFortyAndHidesNext()
    {
        using var game = Session.AtLevel(40, "LastUnlockedLevel=39", Stars("39"), "StarsCounter=117", "WantRate=0");
        game.Finish();
        Assert.Equal(("40", "120"), (game.Pref("LastUnlockedLevel"), game.Pref("StarsCounter")));
        Assert.Null(GameObject.Find("NextButton"));
        Assert.DoesNotContain("load scene", game.Run("click FinishStageUIController.onClickNext"));
    }

    [Fact]
    public void FinishButtonsRetryGoToTheMenuPlayNextAndShare()
    {
        using var game = Session.AtLevel(1);
        game.Finish();
        Assert.NotNull(GameObject.Find("NextButton"));
        var printed = game.Run("click FinishStageUIController.onClickShare");
        var png = Directory.GetFiles(game.Folder, "*.png").Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains("share android.intent.action.SEND image/jpeg android.intent.extra.STREAM=file://" + png
            + ", android.intent.extra.TEXT=Level 1 solved!!", printed);
        Assert.Contains("load scene 2", game.Run("click FinishStageUIController.onClickRetry"));
        Assert.Equal(("0", "19"), (game.Pref("CurrentLevel"), game.Pref("LiveCounter")));
        game.Run("wait 0.1");
        game.Finish();
        Assert.Contains("load scene 2", game.Run("click FinishStageUIController.onClickNext", "wait 0.1"));
        Assert.Equal(("2", "1"), (Session.Shown("LevelNumber"), game.Pref("CurrentLevel")));
        game.Finish();
        Assert.Contains("load scene 1", game.Run("click FinishStageUIController.onClickBackMenu", "wait 0.1"));
        Assert.NotNull(GameObject.Find("LevelSelect"));
    }

    [Fact]
    public void RetrySpendsALife_WithNoneLeftItPausesForThePopUpWhoseAdResumesPlay()
    {
        using var game = Session.AtLevel(1, "LiveCounter=2", "SecondsToRenew=1080", Session.SavedTime(0));
        Assert.Contains("load scene 2", game.Run("click PlayModeUIController.onClickRetry", "wait 0.1"));
        Assert.Equal("0", game.Pref("LiveCounter"));
        game.Run("click PlayModeUIController.onClickRetry");
        var time = Session.Shown("Time");
        game.Run("wait 1");
        Assert.Equal((0f, time), (Time.timeScale, Session.Shown("Time")));
        Assert.Null(GameObject.Find("PlayMode"));
        game.Run("click LifePopUpUIController.onClickAd", "wait 1");
        Assert.Equal(("5", 1f), (game.Pref("LiveCounter"), Time.timeScale));
        Assert.NotEqual(time, Session.Shown("Time"));
        Assert.Null(GameObject.Find("LifePopUp"));
    }

    [Fact]
    public void ThePopUpsCloseTheMenuButtonAndTheBackButtonOpenLevelSelect()
    {
        using var game = new Session("LiveCounter=3", "SecondsToRenew=1020", Session.SavedTime(0));
        game.ToLevelSelect();
        foreach (var leave in new[] { "click PlayModeUIController.onClickBackMenu", "back" })
        {
            game.Play(1);
            Assert.Contains("load scene 1", game.Run(leave, "wait 0.1"));
            Assert.NotNull(GameObject.Find("LevelSelect"));
        }
        game.Play(1);
        game.Run("click PlayModeUIController.onClickRetry");
        Assert.Contains("load scene 1", game.Run("click LifePopUpUIController.onClickClose", "wait 0.1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("LevelSelect"));
    }

    [Fact]
    public void SkippingForThirtyStarsUnlocksTheNextLevel()
    {
        using var game = Session.AtLevel(1, "StarsCounter=30");
        game.Run("click PlayModeUIController.onClickSkipLevel");
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find("PlayMode"));
        var printed = game.Run("click SkipLevelUIController.onClickBuyForStars", "wait 0.1");
        Assert.Contains("analytics IAP_Started product=skip_level_stars\nanalytics IAP_Purchased product=skip_level_stars", printed);
        Assert.Equal(("1", "3", "3"), (game.Pref("LastUnlockedLevel"), game.Pref("CollectedStars"), game.Pref("StarsCounter")));
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("LevelSelect"));
    }

    [Fact]
    public void SkippingWithTooFewStarsSaysSo_BuyingAsksTheStoreWhichAnswersUnpaid()
    {
        using var game = Session.AtLevel(1, "StarsCounter=29");
        game.Run("click PlayModeUIController.onClickSkipLevel", "click SkipLevelUIController.onClickBuyForStars");
        Assert.Equal("not enough stars!", Session.Shown("Title"));
        var printed = game.Run("click SkipLevelUIController.onClickBuyForCash");
        Assert.Contains("analytics IAP_Started product=skip_level", printed);
        Assert.Contains("OnPurchaseFailed: FAIL", printed);
        Assert.Equal(("0", "29"), (game.Pref("LastUnlockedLevel"), game.Pref("StarsCounter")));
        game.Run("click SkipLevelUIController.onClickQuit");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("SkipLevel"));
        Assert.NotNull(GameObject.Find("PlayMode"));
        game.Run("click PlayModeUIController.onClickSkipLevel");
        Assert.Equal("wanna skip?", Session.Shown("Title"));
    }

    [Fact]
    public void APaidSkipUnlocksTheNextLevelWithoutSpendingStars()
    {
        using var game = Session.AtLevel(1, "StarsCounter=29");
        PayingStore.Open();
        var printed = game.Run("click PlayModeUIController.onClickSkipLevel", "click SkipLevelUIController.onClickBuyForCash", "wait 0.1");
        Assert.Contains("analytics IAP_Purchased product=skip_level", printed);
        Assert.Equal(("1", "3", "32"), (game.Pref("LastUnlockedLevel"), game.Pref("CollectedStars"), game.Pref("StarsCounter")));
        Assert.NotNull(GameObject.Find("LevelSelect"));
    }

    [Fact]
    public void TheRatePopUpAsksOnTheNewestTwentiethLevelUntilAnswered()
    {
        using var game = new Session("LastUnlockedLevel=19", Stars("19"));
        game.ToLevelSelect();
        Assert.Contains("dialog \"Hello!\"", game.Play(20));
        foreach (var (button, wantRate) in new[] { ("2", "1"), ("3", "0") })
        {
            game.Run("dialog " + button);
            Assert.Equal(wantRate, game.Pref("WantRate"));
            Assert.Equal(wantRate == "1", game.Run("click PlayModeUIController.onClickRetry", "wait 0.1").Contains("dialog"));
        }

        using var other = Session.AtLevel(20, "LastUnlockedLevel=19", Stars("19"));
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.DorriVik.DotMeOut\ntoast Thanks my friend! :)", other.Run("dialog 1"));
        Assert.Equal("0", other.Pref("WantRate"));

        using var older = new Session("LastUnlockedLevel=20", Stars("20"));
        older.ToLevelSelect();
        Assert.DoesNotContain("dialog", older.Play(20));
    }
}
