/*
 * Checks the menu scenes from the outside by sending player commands through a Session and reading
 * back the printed log, the saved preference file and the active scene objects. Each test starts
 * the app on its own data folder, sometimes with lives, stars or level progress saved in advance,
 * and disposes it afterwards. Tests that need the lives popup or a purchase use Session.AtLevel to
 * reach it. Waits are in game seconds, so the expected countdown values carry a small tolerance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// All tests read the one shared Unity scene through GameObject.Find, so they depend on Session's
/// assembly setting that turns off parallel test runs.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Image.overrideSprite, when set, is drawn in place of sprite, so it is checked first to
    /// report the icon actually shown.
    /// </summary>
    static string Sprite(string name)
    {
        var image = GameObject.Find(name).GetComponent<Image>();
        return (image.overrideSprite ?? image.sprite).name;
    }

    [Fact]
    public void MenuOpensOnTheMainMenuThenOnLevelSelectWhenBackFromALevel_WithOneKeptMusic()
    {
        using var game = new Session();
        // The start screen opens the main menu after about two seconds, so 2.1 s is the shortest
        // wait that reaches it.
        game.Run("wait 2.1");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("LevelSelect"));
        var music = GameObject.Find("Music(Clone)");
        game.ToLevelSelect();
        game.Play(1);
        // Level 1 is scene 2, so going back from it reloads scene 1, where the level select is
        // opened in place of the main menu.
        Assert.Contains("load scene 1", game.Run("click PlayModeUIController.onClickBackMenu", "wait 0.1"));
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Null(GameObject.Find("MainMenu"));
        // The music object is kept from before the level; Unity's bool conversion is false for a
        // destroyed object.
        Assert.True(music);
        // Exactly one kept music object must exist after the reload, so loading the menu scene
        // again must not add a second one.
        Assert.Single(Object.FindObjectsOfType(typeof(DontDestroy)), c => ((Component)c).gameObject.name == "Music(Clone)");
    }

    [Fact]
    public void MainMenuSwitchesToLevelSelectSettingsAndCreditsAndBack()
    {
        using var game = new Session();
        game.Run("wait 2.1", "click MainMenuUIController.onClickSettings");
        Assert.Null(GameObject.Find("MainPanel"));
        game.Run("click MainMenuUIController.onClickCredits");
        Assert.Null(GameObject.Find("Settings"));
        Assert.NotNull(GameObject.Find("Credits"));
        game.Run("click MainMenuUIController.onClickBackInCredits");
        Assert.NotNull(GameObject.Find("Settings"));
        Assert.Null(GameObject.Find("Credits"));
        game.Run("click MainMenuUIController.onClickBackInSettings");
        Assert.NotNull(GameObject.Find("MainPanel"));
        Assert.Null(GameObject.Find("Settings"));
        game.Run("click MainMenuUIController.onClickPlay");
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void QuitAsksFirst_NopeGoesOn_SureQuitsWithTheLivesStateSaved()
    {
        // LiveCounter 18 with 120 SecondsToRenew is two lives short at 60 s each, saved just now.
        using var game = new Session("LiveCounter=18", "SecondsToRenew=120", Session.SavedTime(0));
        game.ToLevelSelect();
        game.Run("wait 10", "back");
        Assert.Contains("dialog \"Quit\": Is it a good idea? [1] Sure [2] Nope", game.Run("back"));
        Assert.Contains("Nope was pressed", game.Run("dialog 2"));
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Contains("dialog \"Quit\"", game.Run("click MainMenuUIController.onClickQuit"));
        Assert.Contains("the app quits", game.Run("dialog 1"));
        // The 120 s countdown loses the roughly ten to twelve seconds waited before quitting, and
        // quitting must have saved that remainder.
        Assert.InRange(int.Parse(game.Pref("SecondsToRenew")), 108, 110);
    }

    [Fact]
    public void LinksOpenTheirAddressesAndSocialOnesAreReported()
    {
        using var game = new Session();
        var printed = game.Run("wait 2.1", "click MainMenuUIController.onClickFB", "click MainMenuUIController.onClickTwitter",
            "click MainMenuUIController.onClickRate", "click MainMenuUIController.onClickMoreFun", "click MainMenuUIController.onClickSoundcloud");
        // Facebook, Twitter and Rate each log a Social_Media event before opening their address;
        // More Fun and SoundCloud open with no event.
        Assert.Contains("analytics Social_Media site=Facebook\nopen https://www.facebook.com/examplegamestudio\n"
            + "analytics Social_Media site=Twitter\nopen https://twitter.com/examplegamestudio\n"
            + "analytics Social_Media site=Rate\nopen https://play.google.com/store/apps/details?id=com.examplegamestudio.dotgame\n"
            + "open https://play.google.com/store/apps/dev?id=0000000000000000000\nopen https://soundcloud.com/examplemusician\n", printed);
        game.Run("click MainMenuUIController.onClickPlay");
        Assert.Contains("analytics Social_Media site=Facebook\nopen https://www.facebook.com/examplegamestudio\n"
            + "analytics Social_Media site=Twitter\nopen https://twitter.com/examplegamestudio\n",
            game.Run("click LevelSelectUIController.onClickFB", "click LevelSelectUIController.onClickTwitter"));
    }

    [Fact]
    public void MusicButtonFlipsTheSettingAndTheNextStartAppliesIt()
    {
        using var game = new Session();
        game.Run("wait 2.1", "click MainMenuUIController.onClickSettings");
        Assert.Equal("musicOn", Sprite("Music"));
        game.Run("click MusicController.onClick");
        // Turning music off must save 0, swap the icon and mute the listener together.
        Assert.Equal(("0", "musicOff", 0f), (game.Pref("Music"), Sprite("Music"), AudioListener.volume));
        game.Restart();
        game.Run("wait 2.1", "click MainMenuUIController.onClickSettings");
        // After a restart the saved 0 is applied at startup, before the settings screen is even
        // opened.
        Assert.Equal(("musicOff", 0f), (Sprite("Music"), AudioListener.volume));
        game.Run("click MusicController.onClick");
        Assert.Equal(("1", "musicOn", 1f), (game.Pref("Music"), Sprite("Music"), AudioListener.volume));
    }

    [Fact]
    public void StoreIsSetUpOnceWithItsProductsAndRestoreIsNotOfferedHere()
    {
        using var game = new Session("LiveCounter=0", "SecondsToRenew=1200", Session.SavedTime(0));
        var printed = game.ToLevelSelect() + game.Run("click LevelSelectUIController.onClickLevel 1", "click LifePopUpUIController.onClickIAP",
            "click LifePopUpUIController.onClickClose", "click LevelSelectUIController.onClickHome");
        // The store reports initialisation on exactly one line even though the menu scene is
        // loaded again on the way home.
        Assert.Single(printed.Split('\n'), "OnInitialized: PASS");
        Assert.Contains("Purchasing product asychronously: 'com.dorrivik.dotmeout.android.infinitylifes'", printed);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android",
            game.Run("click MainMenuUIController.onClickRestoreIAP"));
    }

    [Fact]
    public void LevelSelectOpensOnThePageOfTheCurrentLevelAndPagesByArrowsAndSwipes()
    {
        // CurrentLevel counts from 0, so 22 is the 23rd level, and 22 threes in CollectedStars add
        // up to the 66 in StarsCounter.
        using var game = new Session("CurrentLevel=22", "LastUnlockedLevel=22", "CollectedStars=" + new string('3', 22), "StarsCounter=66");
        game.ToLevelSelect();
        Assert.Equal(("2 / 3", "66 / 120", "stage2"), (Session.Shown("PageText"), Session.Shown("StarsText"), GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name));
        Assert.NotNull(GameObject.Find("Level21"));
        game.Run("click LevelSelectUIController.onClickRightArrow");
        Assert.Equal("3 / 3", Session.Shown("PageText"));
        // On the last page the right arrow is hidden, and both a right click and a 600 px leftward
        // swipe leave the page at 3 / 3.
        Assert.Null(GameObject.Find("RightArrow"));
        game.Run("click LevelSelectUIController.onClickRightArrow", "press 900 1000", "drag 300 1000", "release");
        Assert.Equal("3 / 3", Session.Shown("PageText"));
        // A 270 px rightward drag stays below the paging threshold, and a vertical drag of any
        // length does not page.
        game.Run("press 100 1000", "drag 370 1000", "release", "press 500 100", "drag 500 1800", "release");
        Assert.Equal("3 / 3", Session.Shown("PageText"));
        // A 271 px drag is just enough to go back one page, to 2 / 3, and the left arrow then
        // reaches page 1.
        game.Run("press 100 1000", "drag 371 1000", "release", "click LevelSelectUIController.onClickLeftArrow");
        Assert.Equal(("1 / 3", "stage1"), (Session.Shown("PageText"), GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name));
        Assert.Null(GameObject.Find("LeftArrow"));
        Assert.NotNull(GameObject.Find("RightArrow"));
        game.Run("click LevelSelectUIController.onClickLeftArrow");
        Assert.Equal("1 / 3", Session.Shown("PageText"));
    }

    [Fact]
    public void LevelButtonsShowTheUnlockedLevelsAndTheirStars()
    {
        // CollectedStars holds one digit per level, so 312 means 3, 1 and 2 stars for levels 1 to
        // 3; LastUnlockedLevel 3 counts from 0, making level 4 the last unlocked one.
        using var game = new Session("LastUnlockedLevel=3", "CollectedStars=312");
        game.ToLevelSelect();
        // Children 2 to 4 of a level button are its three star images; an inactive star is
        // recorded as "-".
        string[] Stars(int level) => Enumerable.Range(1, 3).Select(s => GameObject.Find("Level" + level).transform.GetChild(1 + s))
            .Select(star => star.gameObject.activeSelf ? star.GetComponent<Image>().sprite.name : "-").ToArray();
        Assert.Equal(new[] { "fullStar", "fullStar", "fullStar" }, Stars(1));
        Assert.Equal(new[] { "fullStar", "emptyStar", "emptyStar" }, Stars(2));
        Assert.Equal(new[] { "fullStar", "fullStar", "emptyStar" }, Stars(3));
        Assert.Equal(new[] { "-", "-", "-" }, Stars(4));
        // Child 0 under child 1 is active on the last unlocked button and inactive on the locked
        // button after it.
        Assert.True(GameObject.Find("Level4").transform.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.False(GameObject.Find("Level5").transform.GetChild(1).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void HomeAndBackReturnToTheMainMenu_HomeSavingTheLivesState()
    {
        using var game = new Session("LiveCounter=19", "SecondsToRenew=60", Session.SavedTime(0));
        game.ToLevelSelect();
        game.Run("back");
        Assert.NotNull(GameObject.Find("MainMenu"));
        game.Run("click MainMenuUIController.onClickPlay", "wait 20", "click LevelSelectUIController.onClickHome");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("LevelSelect"));
        // The 60 s countdown loses about the 20 to 22 seconds waited, and Home must save that
        // remainder.
        Assert.InRange(int.Parse(game.Pref("SecondsToRenew")), 38, 40);
        // Going Home resets the flag, so the next menu load shows the main menu instead of level
        // select.
        Assert.Equal("0", game.Pref("ShowLevelSelectMenu"));
    }

    [Fact]
    public void AnUnlockedLevelSpendsALifeAndLoads_ALockedOneDoesNothing()
    {
        using var game = new Session();
        game.ToLevelSelect();
        // Level 2 is still locked on a fresh start, so clicking it prints nothing and loads no
        // scene.
        Assert.Equal("", game.Run("click LevelSelectUIController.onClickLevel 2", "wait 0.1"));
        Assert.Contains("load scene 2", game.Play(1));
        // Starting level 1 stores it as 0 and spends one of the 20 lives, which starts a 60 s
        // countdown to full.
        Assert.Equal(("0", "19"), (game.Pref("CurrentLevel"), game.Pref("LiveCounter")));
        Assert.InRange(int.Parse(game.Pref("SecondsToRenew")), 59, 60);
    }

    [Fact]
    public void WithNoLivesLevelSelectHidesAndTheLifePopUpOpens()
    {
        using var game = new Session("LiveCounter=0", "SecondsToRenew=1200", Session.SavedTime(0));
        game.ToLevelSelect();
        // With no lives the level does not load; the level select is hidden behind the lives popup
        // and the camera blur is switched on.
        Assert.DoesNotContain("load scene", game.Play(1));
        Assert.Null(GameObject.Find("LevelSelect"));
        Assert.NotNull(GameObject.Find("AdReady"));
        Assert.True(GameObject.Find("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        game.Run("click LifePopUpUIController.onClickClose");
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Null(GameObject.Find("LifePopUp"));
    }

    [Fact]
    public void LivesCountAndRenewOnScreenAndFromTheSavedTime()
    {
        // Lives renew at 60 s each until there are 20, and the Renew text shows the whole time
        // left until full.
        using var game = new Session("LiveCounter=17", "SecondsToRenew=200", Session.SavedTime(30));
        game.ToLevelSelect();
        // 2 m 49 s is 169 s, so the 30 s since the saved time, and a little more, are taken off
        // the 200.
        Assert.Equal(("17", "2 m 49 s"), (Session.Shown("Lives"), Session.Shown("Renew")));
        game.Run("wait 48");
        // After 48 more seconds about 121 s remain, still over two lives' worth, so the count
        // stays 17.
        Assert.Equal("17", Session.Shown("Lives"));
        game.Run("wait 1.2");
        // 1.2 s later fewer than 120 s remain, so only two lives are missing and 18 is shown.
        Assert.Equal(("18", "1 m 59 s"), (Session.Shown("Lives"), Session.Shown("Renew")));
        game.Restart();
        game.Run("wait 2.1");
        // The appended line dates the saved time an hour back, far longer than any countdown left.
        System.IO.File.AppendAllLines(System.IO.Path.Combine(game.Folder, "PlayerPrefs.txt"), new[] { Session.SavedTime(3600) });
        game.Restart();
        game.ToLevelSelect();
        Assert.Equal(("20", "full"), (Session.Shown("Lives"), Session.Shown("Renew")));
    }

    [Fact]
    public void AnAdGivesFiveLivesAndReturnsToLevelSelect()
    {
        using var game = Session.AtLevel(1, "LiveCounter=0", "SecondsToRenew=1200", Session.SavedTime(0));
        Assert.Contains("an ad plays to the end", game.Run("click LifePopUpUIController.onClickAd"));
        Assert.Equal("5", game.Pref("LiveCounter"));
        // Five lives leave 15 missing, and 15 times 60 gives the 900 s countdown.
        Assert.InRange(int.Parse(game.Pref("SecondsToRenew")), 899, 900);
        Assert.NotNull(GameObject.Find("LevelSelect"));
        Assert.Equal("5", Session.Shown("Lives"));
    }

    [Fact]
    public void InfiniteLivesAreAskedOfTheStoreWhichAnswersUnpaid()
    {
        using var game = Session.AtLevel(1, "LiveCounter=0", "SecondsToRenew=1200", Session.SavedTime(0));
        var printed = game.Run("click LifePopUpUIController.onClickIAP");
        Assert.Contains("analytics IAP_Started product=infinity_lifes", printed);
        Assert.Contains("OnPurchaseFailed: FAIL", printed);
        // The default store fails the purchase, so neither infinite lives nor the life count
        // change and the popup stays open.
        Assert.Equal(("0", "0"), (game.Pref("InfinityLifes"), game.Pref("LiveCounter")));
        Assert.NotNull(GameObject.Find("LifePopUp"));
    }

    [Fact]
    public void APaidPurchaseGivesInfiniteLivesThatStartLevelsForFree()
    {
        using var game = Session.AtLevel(1, "LiveCounter=0", "SecondsToRenew=1200", Session.SavedTime(0));
        // The paying store is handed to Purchaser as a new initialisation, so the next purchase is
        // processed at once as bought.
        PayingStore.Open();
        Assert.Contains("ProcessPurchase: PASS. Product: 'com.dorrivik.dotmeout.android.infinitylifes'\n20\n"
            + "analytics IAP_Purchased product=infinity_lifes", game.Run("click LifePopUpUIController.onClickIAP"));
        Assert.Equal("1", game.Pref("InfinityLifes"));
        Assert.Null(GameObject.Find("LifePopUp"));
        Assert.Equal(("", "infinity"), (Session.Shown("Lives"), Session.Shown("Renew")));
        var lives = game.Pref("LiveCounter");
        Assert.Contains("load scene 2", game.Play(1));
        // With infinite lives, starting a level leaves the saved life count as it was.
        Assert.Equal(lives, game.Pref("LiveCounter"));
    }
}
