// The builders of the three scenes that the scripts expect (0 start, 1 menu, 2 level) and of the
// placeholder level, with just the objects, components, names, tags and child order that the
// scripts look up or are wired to. Art is a blank placeholder of the right name.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    /// <summary>Scene 0: the start screen, its debug and reset flags off.</summary>
    public static void Start()
    {
        MainCamera();
        // Objects are found by these exact names and components, so renaming one breaks the script
        // that looks it up.
        Make("StudioScreen").AddComponent<StudioScreen>();
        var sound = Make("Sound Source");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<DontDestroy>();
        var managers = Make("Managers");
        managers.AddComponent<AnalitycsManager>();
        managers.AddComponent<Purchaser>();
        managers.AddComponent<DontDestroy>();
    }

    /// <summary>Scene 1: the main menu and level select, both built inactive for MenuHandler.</summary>
    public static void Menu()
    {
        var camera = MainCamera();
        // The blur is added but switched off.
        camera.AddComponent<BlurOptimized>().enabled = false;
        var background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Art("stage1");
        // The Music object is made a prefab and handed to MusicInit, not left as a plain scene
        // object.
        var music = Engine.Prefab(Make("Music"));
        music.AddComponent<AudioSource>();
        music.AddComponent<DontDestroy>();
        Make("MusicInit").AddComponent<MusicInit>().musicPrefab = music;
        var canvas = Make("Canvas");

        var mainMenu = Make("MainMenu", canvas, false);
        var main = mainMenu.AddComponent<MainMenuUIController>();
        Make("Title", mainMenu);
        Make("MainPanel", mainMenu);
        // The music button is nested under an inactive Settings panel inside MainMenu.
        var musicButton = Make("Music", Make("Settings", mainMenu, false));
        var musicController = musicButton.AddComponent<MusicController>();
        // The button's own Image is the one MusicController swaps between the musicOn and musicOff
        // sprites.
        musicController.muteImage = musicButton.AddComponent<Image>();
        musicController.musicOn = Art("musicOn");
        musicController.musicOff = Art("musicOff");
        Make("Credits", mainMenu, false);

        var levelSelect = Make("LevelSelect", canvas, false);
        var select = levelSelect.AddComponent<LevelSelectUIController>();
        levelSelect.AddComponent<SwipeDetector>();
        main.levelSelectObject = levelSelect;
        select.backgroundObject = background;
        select.mainMenuObject = mainMenu;
        // One background per page, in page order Stage1 to Stage3.
        select.stagesBackground = new[] { Art("stage1"), Art("stage2"), Art("stage3") };
        select.fullStar = Art("fullStar");
        select.stages = Enumerable.Range(1, 3).Select(page => Make("Stage" + page, levelSelect)).ToArray();
        // Level i + 1 goes on page i / 20: levels 1 to 20 on Stage1 and 21 to 40 on Stage2 (level
        // 26 has i = 25, 25 / 20 = 1); Stage3 gets no buttons.
        select.levelsObject = Enumerable.Range(0, 40).Select(i => LevelButton(i + 1, select.stages[i / 20])).ToArray();
        select.leftArrow = Make("LeftArrow", levelSelect);
        select.leftArrow.AddComponent<Image>().sprite = Art("leftArrow");
        select.rightArrow = Make("RightArrow", levelSelect);
        select.rightArrow.AddComponent<Image>().sprite = Art("rightArrow");
        // The controller is given the GameObjects holding these labels, not the Text components.
        select.pageText = Label("PageText", levelSelect).gameObject;
        select.starsText = Label("StarsText", levelSelect).gameObject;
        Label("Lives", levelSelect).gameObject.AddComponent<LiveCounterTextManager>();
        Label("Renew", levelSelect).gameObject.AddComponent<LiveRenewTextManager>();

        // The pop-up needs the level select set after it is built, since it is made before the
        // link exists.
        select.lifePopUp = LifePopUp(canvas, camera);
        select.lifePopUp.levelSelectObject = levelSelect;
        var handler = Make("MenuHandler").AddComponent<MenuHandler>();
        handler.mainMenu = mainMenu;
        handler.levelMenu = levelSelect;
        // The back button gets both menus so it can tell which one is open.
        var back = Make("BackButton").AddComponent<MobileBackButtonReactor>();
        back.mainMenu = mainMenu;
        back.levelSelectMenu = levelSelect;
    }

    /// <summary>Child 0 its number, child 1 the unlocked and locked marks, children 2 to 4 the stars.</summary>
    static GameObject LevelButton(int number, GameObject page)
    {
        // The child order below is what the summary names; adding a child before Number or Marks
        // shifts every index.
        var button = Make("Level" + number, page);
        Label("Number", button).text = number.ToString();
        var marks = Make("Marks", button);
        // Unlocked starts inactive and Locked active, so every button is built showing the locked
        // mark.
        Make("Unlocked", marks, false).AddComponent<Image>().sprite = Art("unlocked");
        Make("Locked", marks).AddComponent<Image>().sprite = Art("locked");
        // The three stars start inactive with the empty sprite.
        for (int star = 1; star <= 3; star++) Make("Star" + star, button, false).AddComponent<Image>().sprite = Art("emptyStar");
        return button;
    }

    static LifePopUpUIController LifePopUp(GameObject canvas, GameObject camera)
    {
        // The pop-up and both ad marks start inactive; only the ad button is active inside it.
        var popUp = Make("LifePopUp", canvas, false);
        var controller = popUp.AddComponent<LifePopUpUIController>();
        controller.cameraObj = camera;
        controller.adReadyObject = Make("AdReady", popUp, false);
        controller.adReadyObject.AddComponent<Image>().sprite = Art("adReady");
        controller.adNotReadyObject = Make("AdNotReady", popUp, false);
        controller.adNotReadyObject.AddComponent<Image>().sprite = Art("adNotReady");
        controller.adBtn = Make("AdButton", popUp).AddComponent<Button>();
        return controller;
    }

    /// <summary>Scene 2: a level, its play controls, finish panel and pop-ups.</summary>
    public static void Level()
    {
        // LevelLimits sits on its own object at the root.
        Make("LevelLimits").AddComponent<LevelLimits>();
        var camera = MainCamera();
        // The line prefab carries the "Line" tag, a LineRenderer and an EdgeCollider2D, and is
        // handed to LineDrawing on the camera.
        var line = Engine.Prefab(Make("Line", tag: "Line"));
        line.AddComponent<LineRenderer>();
        line.AddComponent<EdgeCollider2D>();
        camera.AddComponent<LineDrawing>().lineRendererPrefab = line;
        camera.AddComponent<BlurOptimized>().enabled = false;
        Make("Lines");
        var background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Art("background");
        background.AddComponent<ResizeMap>();
        // PlaceholderLevel runs once and the same prefab fills all 40 slots, so every level index
        // gets one shared object.
        Make("LevelInit").AddComponent<LevelInit>().levelsPrefab = Enumerable.Repeat(PlaceholderLevel(), 40).ToArray();

        var canvas = Make("Canvas");
        var playMode = Make("PlayMode", canvas);
        var play = playMode.AddComponent<PlayModeUIController>();
        Label("LevelNumber", playMode).gameObject.AddComponent<LevelNumberTextManager>();
        Label("Time", playMode).gameObject.AddComponent<TimeCounterTextManager>();
        Label("LineCounter", playMode).gameObject.AddComponent<LineCounterTextManager>();
        // The skip button is built inactive.
        play.skipButton = Make("SkipButton", playMode, false);

        var finishPanel = Make("FinishStage", canvas, false);
        var finish = finishPanel.AddComponent<FinishStageUIController>();
        // The three finish stars start inactive with the empty sprite; the full star is handed
        // over separately in starSprite.
        finish.stars = Enumerable.Range(1, 3).Select(star => Make("Star" + star, finishPanel, false)).ToArray();
        foreach (var star in finish.stars) star.AddComponent<Image>().sprite = Art("emptyStar");
        finish.starSprite = Art("fullStar");
        Label("TimeSummary", finishPanel).gameObject.AddComponent<TimeSummaryTextManager>();
        // The same RawImage is the finish panel's thumbnail and the share manager's imageShare.
        var thumbnail = Make("Thumbnail", finishPanel).AddComponent<RawImage>();
        finish.nextLevel = Make("NextButton", finishPanel);
        finish.playModeUI = play;
        finish.cameraObj = camera;

        // One pop-up serves both the play mode and the finish panel, and both objects are linked
        // back to it.
        finish.lifePopUp = play.lifePopUp = LifePopUp(canvas, camera);
        play.lifePopUp.playModeObject = playMode;
        play.lifePopUp.finishStageObject = finishPanel;
        var skipPanel = Make("SkipLevel", canvas, false);
        play.skipLevel = skipPanel.AddComponent<SkipLevelUIController>();
        play.skipLevel.cameraObj = camera;
        play.skipLevel.playModeObj = playMode;
        play.skipLevel.titleSkipText = Label("Title", skipPanel);
        // The title is set here, so the skip panel shows this text from the start.
        play.skipLevel.titleSkipText.text = "wanna skip?";

        Make("FinishLevel").AddComponent<FinishLevel>();
        Make("ScreenshotShareManager").AddComponent<ScreenshotShareManager>().imageShare = thumbnail;
        Make("RatePopUpManager").AddComponent<RatePopUpManager>();
        Make("BackButton").AddComponent<MobileBackButtonReactor>();
    }

    /// <summary>The level prefab, the same for all 40: one red ball through two checkpoints.</summary>
    static GameObject PlaceholderLevel()
    {
        var particle = Engine.Prefab(Make("BounceParticle"));
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<DestroyParticleSystem>();
        var chunks = Engine.Prefab(Make("Chunks"));
        chunks.AddComponent<ChunksDestroyer>();
        // Four small kinematic chunks, each tagged "Chunks", are made under the chunks prefab.
        for (int i = 0; i < 4; i++)
        {
            var chunk = Make("Chunk", chunks, tag: "Chunks", width: 0.2f, height: 0.2f);
            chunk.AddComponent<Rigidbody2D>().isKinematic = true;
            chunk.AddComponent<Collider2D>();
        }

        var level = Engine.Prefab(Make("Level"));
        // The ball sits under a "Balls" object inside the level, two units up, at half scale.
        var ball = Make("Ball", Make("Balls", level), y: 2, width: 0.5f, height: 0.5f);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        var physics = ball.AddComponent<BouncyBallPhysics>();
        physics.color = "Red";
        // The ball starts moving down at one unit per second, toward the red obstacle three units
        // below the level's origin.
        physics.startVelocity = new Vector2(0, -1);
        physics.bounceParticle = particle;
        var respawn = ball.AddComponent<RespawnBall>();
        respawn.color = "Red";
        respawn.ballChunks = chunks;
        Make("Trail", ball).AddComponent<TrailRenderer>();
        // Two checkpoints at (-2, 3) and (2, 3), both tagged "Checkpoint", listed in this order.
        ball.AddComponent<CheckpointColliderReactor>().checkpointsArray = new[]
        {
            Make("Checkpoint1", level, tag: "Checkpoint", x: -2, y: 3, width: 0.5f, height: 0.5f),
            Make("Checkpoint2", level, tag: "Checkpoint", x: 2, y: 3, width: 0.5f, height: 0.5f)
        };
        // The colliders are added through the array just assigned, so each checkpoint gets one.
        foreach (var checkpoint in ball.GetComponent<CheckpointColliderReactor>().checkpointsArray) checkpoint.AddComponent<Collider2D>();
        Make("RedObstacle", level, tag: "RedObstacles", y: -3, width: 3, height: 0.5f).AddComponent<Collider2D>();
        Make("BlueObstacle", level, tag: "BlueObstacles", x: 2, y: -1, width: 1, height: 0.5f).AddComponent<Collider2D>();
        Make("Borders", level, tag: "Borders").AddComponent<EdgeCollider2D>();
        var rose = Make("Rose", level, x: -2, y: 4, width: 0.3f, height: 0.3f);
        // The rose starts falling at one unit per second from (-2, 4).
        rose.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
        rose.AddComponent<Collider2D>();
        rose.AddComponent<FallingRosesHandler>();
        // The bottom respawner edge lies at y -5.5, below every other object in the level.
        Make("BottomRespawner", level, tag: "BottomRespawner", y: -5.5f).AddComponent<EdgeCollider2D>();
        return level;
    }

    static GameObject MainCamera()
    {
        var camera = Make("Main Camera", tag: "MainCamera");
        // The camera sits ten units back on z, at the origin in x and y.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// Width and height become the local scale, not a size, and x, y are relative to the parent
    /// when one is given.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged",
        float x = 0, float y = 0, float width = 1, float height = 1)
    {
        // Every object gets a tag, "Untagged" unless one is named.
        var go = new GameObject(name) { tag = tag };
        if (parent is not null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(width, height, 1);
        // Activity is set last, after parenting and placing.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// A sprite carrying only its name, with no texture.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
}
