// Stand-in for the engine's scene files: the build list, each scene and its prefabs built in code
// with the inspector values the scripts need. The art is blank: sprites and clips have a name only.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int IslandsLayer = 8;
    private static readonly string[] Modes = { "Free for all", "Teams", "One vs all" };
    private static readonly string[] Difficulties = { "Easy", "Medium", "Difficult", "Extreme" };

    /// <summary>A fresh start of the engine with Random seeded, at build index 0.</summary>
    public static void Start(int seed)
    {
        Engine.Reset(seed);
        SceneManager.AddToBuildList("00 Splash", Splash);
        SceneManager.AddToBuildList("01a Start Menu", StartMenu);
        SceneManager.AddToBuildList("01b Setup", Setup);
        SceneManager.AddToBuildList("01c Options", Options);
        SceneManager.AddToBuildList("01d Tutorial", () => Game(true));
        SceneManager.AddToBuildList("02 Game", () => Game(false));
        SceneManager.AddToBuildList("03a Win Screen", EndScreen);
        SceneManager.AddToBuildList("03b Lose Screen", EndScreen);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    private static void Splash()
    {
        GameObject music = Make("MusicPlayer");
        music.AddComponent<AudioSource>();
        music.AddComponent<AudioSource>();
        MusicPlayer player = music.AddComponent<MusicPlayer>();
        player.BackgroundMusic = new[] { new AudioClip("Music 1", 150f), new AudioClip("Music 2", 180f) };
        player.TapSFX = new AudioClip("Tap", 0.2f);
        player.ExplosionSFX = new AudioClip("Explosion", 0.5f);
        player.SendSFX = new AudioClip("Send", 0.3f);
        player.ReceiveSFX = new AudioClip("Receive", 0.3f);
        player.PowerUpSFX = new AudioClip("PowerUp", 0.5f);
        Make("Splash").AddComponent<NewGameStart>().splashTime = 2f;
        Control<Slider>("Progress", 512, 200).maxValue = 1f;
    }

    private static void StartMenu()
    {
        LevelManager levelManager = Make("LevelManager").AddComponent<LevelManager>();
        Button("Play", 512, 500, levelManager.LocalLoadNextLevel);
        Button("Tutorial", 512, 400, () => levelManager.LocalLoadLevel("01d Tutorial"));
        Button("Options", 512, 300, () => levelManager.LocalLoadLevel("01c Options"));
        Button("Quit", 512, 200, levelManager.LocalQuitRequest);
    }

    private static void Setup()
    {
        SetupOptionsController setup = Make("SetupOptions").AddComponent<SetupOptionsController>();
        setup.interceptToggle = Control<Toggle>("Intercepts", 512, 700);
        setup.modeDropDown = Dropdown("Mode", 512, 650, Modes, setup.ModeChange);
        setup.difficultyDropDown = Dropdown("Difficulty", 512, 600, Difficulties);
        setup.numPlayersDropDown = Dropdown("Players", 512, 550, new[] { "2", "3", "4" }, setup.PlayerChanges);
        setup.LeftTeamPanel = Panel("LeftTeamPanel", 256);
        setup.RightTeamPanel = Panel("RightTeamPanel", 768);
        var teamPlane = new GameObject("TeamPlane", true);
        teamPlane.AddComponent<Image>();
        teamPlane.AddComponent<Button>();
        teamPlane.AddComponent<TeamPlaneController>();
        setup.TeamPlanePrefab = teamPlane.MakePrefab();
        Button("Start", 412, 50, setup.SaveAndExit);
        Button("Back", 612, 50, setup.Return);
    }

    private static GameObject Panel(string name, float x)
    {
        GameObject panel = Make(name, x, 384, true);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300, 600);
        return panel;
    }

    private static void Options()
    {
        OptionsController options = Make("Options").AddComponent<OptionsController>();
        options.musicVolumeSlider = Slider("MusicVolume", 700, options.SetMusicVolume);
        options.musicMuteToggle = Control<Toggle>("MusicMute", 700, 650);
        options.musicMuteToggle.onValueChanged.AddListener(options.ToggleMusic);
        options.sfxVolumeSlider = Slider("SFXVolume", 600, options.SetSFXVolume);
        options.sfxMuteToggle = Control<Toggle>("SFXMute", 700, 550);
        options.sfxMuteToggle.onValueChanged.AddListener(options.ToggleSFX);
        options.graphicsDropDown = Dropdown("Graphics", 512, 500, new[] { "Low", "Medium", "High", "Ultra" }, options.SetQuality);
        options.interceptToggle = Control<Toggle>("Intercepts", 512, 400);
        options.modeDropDown = Dropdown("Mode", 512, 350, Modes);
        options.difficultyDropDown = Dropdown("Difficulty", 512, 300, Difficulties);
        Button("Save", 412, 100, options.SaveAndExit);
        Button("Back", 612, 100, options.Return);
    }

    private static Slider Slider(string name, float y, UnityAction<float> changed)
    {
        Slider slider = Control<Slider>(name, 400, y);
        slider.minValue = -80f;
        slider.maxValue = 20f;
        slider.onValueChanged.AddListener(changed);
        return slider;
    }

    private static void EndScreen()
    {
        LevelManager levelManager = Make("LevelManager").AddComponent<LevelManager>();
        Button("Play Again", 512, 400, () => levelManager.LocalLoadLevel("01b Setup"));
        Button("Menu", 512, 300, () => levelManager.LocalLoadLevel("01a Start Menu"));
    }

    private static void Game(bool tutorial)
    {
        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 768;

        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<ExplosionController>();
        explosion.AddComponent<ParticleSystem>().duration = 1f;
        explosion.MakePrefab();

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.isTutorial = tutorial;
        gameManager.islandPrefab = IslandPrefab(PlanePrefab(explosion), EventRingPrefab(), explosion);
        gameManager.AIPrefab = new GameObject("AI");
        gameManager.AIPrefab.AddComponent<AI>();
        gameManager.AIPrefab.MakePrefab();
        gameManager.FPUPrefab = new GameObject("FloatingPowerUp") { layer = IslandsLayer };
        gameManager.FPUPrefab.AddComponent<FloatingPowerUpController>();
        gameManager.FPUPrefab.AddComponent<CircleCollider2D>().radius = 30f;
        Child("Text", gameManager.FPUPrefab).AddComponent<TextMeshPro>();
        gameManager.FPUPrefab.MakePrefab();
        (gameManager.minEasyIslands, gameManager.maxEasyIslands) = (7, 10);
        (gameManager.minMediumIslands, gameManager.maxMediumIslands) = (8, 11);
        (gameManager.minDifficultIslands, gameManager.maxDifficultIslands) = (9, 12);
        (gameManager.minExtremeIslands, gameManager.maxExtremeIslands) = (10, 13);
        gameManager.islandMask = 1 << IslandsLayer;
        Make("AI");

        GameObject background = Make("Background");
        background.transform.position = new Vector3(0, 0, 10);
        background.AddComponent<BackgroundClick>();
        background.AddComponent<BoxCollider2D>().size = new Vector2(2048, 1536);

        GameObject canvas = Make("Canvas", 512, 384, true);
        GameObject box = Child("SelectionBox", canvas, true);
        box.AddComponent<Image>();
        canvas.AddComponent<GUISelectionBox>().selectionBox = (RectTransform)box.transform;

        PauseMenu pauseMenu = Make("PauseMenu").AddComponent<PauseMenu>();
        pauseMenu.pausePanel = Make("PausePanel", 512, 384, true);
        Button("Resume", 512, 450, pauseMenu.TogglePause).transform.parent = pauseMenu.pausePanel.transform;
        Button("Restart", 512, 384, pauseMenu.Restart).transform.parent = pauseMenu.pausePanel.transform;
        Button("Quit", 512, 318, pauseMenu.QuitGame).transform.parent = pauseMenu.pausePanel.transform;
        pauseMenu.pausePanel.SetActive(false);
        Button("Pause", 990, 740, pauseMenu.TogglePause);

        if (tutorial)
        {
            TutorialController tutorialController = Make("TutorialController").AddComponent<TutorialController>();
            tutorialController.gameManager = gameManager;
            tutorialController.TutorialTextObject = Make("TutorialText", 512, 700, true);
            tutorialController.TutorialTextObject.AddComponent<TextMeshPro>();
            tutorialController.returnButton = Button("Return", 512, 100, tutorialController.ReturnClick);
        }
    }

    private static GameObject IslandPrefab(GameObject plane, GameObject eventRing, GameObject explosion)
    {
        var island = new GameObject("Island") { layer = IslandsLayer };
        IslandController controller = island.AddComponent<IslandController>();
        controller.planePrefab = plane;
        controller.eventRingPrefab = eventRing;
        controller.Explosion = explosion;
        island.AddComponent<CircleCollider2D>().radius = 3f;
        GameObject armyText = Child("ArmyText", island);
        armyText.AddComponent<TextMeshPro>();
        armyText.AddComponent<MeshRenderer>();
        armyText.AddComponent<SortingLayerExposer>();
        GameObject visual = Child("Visual", island);
        visual.AddComponent<SpriteRenderer>();
        visual.AddComponent<IslandVisual>().islands = new[] { new Sprite("Island 1"), new Sprite("Island 2"), new Sprite("Island 3") };
        Child("Selection", island).AddComponent<SpriteRenderer>().sprite = new Sprite("Selection");
        Child("OwnerHighlight", island).AddComponent<SpriteRenderer>().sprite = new Sprite("Highlight");
        GameObject powerUpHolder = Child("PowerUpHolder", island);
        powerUpHolder.AddComponent<PowerUpController>();
        powerUpHolder.AddComponent<Animator>();
        powerUpHolder.AddComponent<TextMeshPro>();
        return island.MakePrefab();
    }

    private static GameObject PlanePrefab(GameObject explosion)
    {
        var plane = new GameObject("Plane");
        PlaneController controller = plane.AddComponent<PlaneController>();
        controller.speed = 50f;
        controller.Explosion = explosion;
        CircleCollider2D trigger = plane.AddComponent<CircleCollider2D>();
        trigger.radius = 10f;
        trigger.isTrigger = true;
        Child("ArmyText", plane).AddComponent<TextMeshPro>();
        GameObject body = Child("Body", plane);
        Animator animator = body.AddComponent<Animator>();
        animator.AddClip("TurnAround", 1f, "PlaneReturnDone");
        animator.AddClip("GoDive", 1f);
        body.AddComponent<PlaneRotationPassthrough>();
        return plane.MakePrefab();
    }

    private static GameObject EventRingPrefab()
    {
        var ring = new GameObject("EventRing");
        ring.AddComponent<EventRing>();
        ring.AddComponent<SpriteRenderer>().sprite = new Sprite("Ring");
        ring.AddComponent<Animator>().AddClip(null, 1f, "FinishFade");
        return ring.MakePrefab();
    }

    private static GameObject Make(string name, float x = 0, float y = 0, bool ui = false)
    {
        var made = new GameObject(name, ui);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    private static GameObject Child(string name, GameObject parent, bool ui = false)
    {
        var child = new GameObject(name, ui);
        child.transform.parent = parent.transform;
        return child;
    }

    private static T Control<T>(string name, float x, float y) where T : Component => Make(name, x, y, true).AddComponent<T>();

    private static Button Button(string name, float x, float y, UnityAction onClick)
    {
        Button button = Control<Button>(name, x, y);
        button.onClick.AddListener(onClick);
        return button;
    }

    private static Dropdown Dropdown(string name, float x, float y, string[] options, UnityAction<int> changed = null)
    {
        Dropdown dropdown = Control<Dropdown>(name, x, y);
        foreach (string option in options) dropdown.options.Add(new Dropdown.OptionData(option));
        if (changed != null) dropdown.onValueChanged.AddListener(changed);
        return dropdown;
    }
}
