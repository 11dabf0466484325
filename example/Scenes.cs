// The scenes that Unity's editor would have saved, built from the game's scripts with their fields set as the inspector would.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code through SceneManager.Builder. The persistent objects come first, then
/// the menu or game layout, and all are activated together at the end of Build.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Roots made during one Build, held inactive until every field has been set.
    /// </summary>
    static readonly List<GameObject> roots = new();
    /// <summary>
    /// Four colours handed to both HUDmenu and HUDgame as StarColors.
    /// </summary>
    static readonly Color[] Medals = { new(0.4f, 0.4f, 0.4f), new(0.8f, 0.5f, 0.2f), new(0.75f, 0.75f, 0.75f), new(1, 0.84f, 0) };

    /// <summary>Builds "Menu" or "Game_N": objects are made inactive, their scripts and fields set, then activated in order.</summary>
    public static void Build(string scene)
    {
        Persistent();
        // Every Game_N with N from 1 to 40 gets the same layout, since N is not passed on.
        // "Game_41" or "Game_x" prints "No scene" and leaves only the persistent objects.
        if (scene == "Menu") Menu();
        else if (scene.StartsWith("Game_") && int.TryParse(scene[5..], out int n) && n >= 1 && n <= 40) Game();
        else Console.WriteLine("No scene " + scene);
        // Roots are activated in creation order only after all fields are set. So the persistent
        // objects come first, and every script's Awake and OnEnable see their inspector values.
        foreach (var root in roots) root.SetActive(true);
        // Cleared so the next Build starts with no roots.
        roots.Clear();
    }

    /// <summary>
    /// UI objects get a RectTransform, which the RectTransform casts in Game rely on. A child
    /// follows its parent's activity, while a root starts inactive and is queued in roots.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool ui = true)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        else { go.SetActive(false); roots.Add(go); }
        return go;
    }

    /// <summary>
    /// Extension that sets the world position and returns the same object, so it chains after Go.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A Text on a new UI child, empty unless a text is given.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A clickable UI object: an Image and a Button whose onClick runs the given action, which is
    /// what Click in Program invokes.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var go = Go(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// Made again on every load, menu or game. AudioGun's source, low-pass filter and clips all sit
    /// on the one AudioGun object.
    /// </summary>
    static void Persistent()
    {
        Go("AdmobAdListener", ui: false).AddComponent<AdmobAdListener>();
        Go("AdManager", ui: false).AddComponent<AdManager>();
        var audio = Go("AudioGun", ui: false);
        var gun = audio.AddComponent<AudioGun>();
        gun.BGM = audio.AddComponent<AudioSource>();
        gun.BGM.clip = Clip("Music", 120);
        gun.LowPass = audio.AddComponent<AudioLowPassFilter>();
        gun.acButton = Clip("Button", 0.2f);
        gun.acLand = Clip("Land", 0.3f);
        gun.acDeath = Clip("Death", 1);
        gun.acEngineStart = Clip("EngineStart", 1.5f);
        Go("GameStateManager", ui: false).AddComponent<GameStateManager>();
        Go("Game", ui: false).AddComponent<Game>();
    }

    static void Menu()
    {
        var canvas = Go("MenuCanvas");
        var menu = canvas.AddComponent<HUDmenu>();
        // The template's listener passes this same LevelButton to OnButtonPressed_Play. It sits
        // under a Levels object and is handed to HUDmenu as its prefab.
        var template = Go("LevelButton", Go("Levels", canvas));
        var level = template.AddComponent<LevelButton>();
        level.ButtonMain = template.AddComponent<Button>();
        level.ButtonMain.onClick.AddListener(() => menu.OnButtonPressed_Play(level));
        level.LevelText = Label("Text", template, "LVL.");
        level.IconPlay = Go("IconPlay", template);
        level.IconLock = Go("IconLock", template);
        level.IconArea = Go("IconCleared", template);
        level.IconStar = Go("IconStar", template).AddComponent<Image>();
        menu.LevelButtonPrefab = level;
        // Page buttons step by -1 and +1, then play the click sound.
        menu.ButtonPrev = Btn("Prev", canvas, () => { menu.ChangePage(-1); menu.PlayButtonSound(); });
        menu.ButtonNext = Btn("Next", canvas, () => { menu.ChangePage(1); menu.PlayButtonSound(); });
        menu.PreviewUI = Go("Preview", canvas);
        menu.StarColors = Medals;

        var sound = Go("Sound", canvas);
        var toggle = sound.AddComponent<ButtonSound>();
        toggle.SoundIcon = Go("SoundIcon", sound).AddComponent<Image>();
        toggle.SoundOnIcon = new Sprite { name = "SoundOn" };
        toggle.SoundOffIcon = new Sprite { name = "SoundOff" };
        // The sound toggle is built without Btn, so it has no Image of its own. ButtonSound is
        // given the SoundIcon child's Image and both sprites.
        sound.AddComponent<Button>().onClick.AddListener(toggle.OnButtonPressed);
        Btn("Facebook", canvas, () => { menu.OpenFacebook(); menu.PlayButtonSound(); });
        Btn("OtherGame", canvas, () => { menu.OpenEpicRush(); menu.PlayButtonSound(); });

        // Camera at (0, 5, -10), with CameraControl's z speed set to 1.
        var camera = Go("Camera", ui: false).At(0, 5, -10);
        camera.AddComponent<Camera>();
        var move = camera.AddComponent<CameraControl>();
        move.cameraMoveSpeed_z = 1;
        camera.AddComponent<LensCAAndDistortion>().LensShader = new Shader { name = "LensShader" };
        var clouds = Go("Clouds", ui: false).At(0, 30, 0).AddComponent<CloudsControl>();
        clouds.cloudsMoveSpeed_x = 2;
        clouds.cloudsMoveSpeed_z = -1;
        Go("Sun", ui: false).AddComponent<SunControl>().sunRotationSpeed_y = 5;
        var fire = Go("FireLight", ui: false);
        fire.AddComponent<Light>();
        fire.AddComponent<FireLightControl>();
    }

    /// <summary>
    /// A truck at depth z without gravity, plus a Head collider 1.5 up and 3 ahead of it.
    /// </summary>
    static void Truck(float z)
    {
        var truck = Go("Truck", ui: false).At(0, 0, z);
        truck.AddComponent<Truck>();
        truck.AddComponent<Rigidbody>().useGravity = false;
        truck.AddComponent<Collider>();
        // Head has no Rigidbody, so a Collision with its collider reports the Truck's transform
        // through the parent walk in Collision.transform.
        Go("Head", truck, false).At(0, 1.5f, z + 3).AddComponent<Collider>();
    }

    /// <summary>
    /// The panel stays active but starts at alpha 0, so Click can still find its buttons by name.
    /// </summary>
    static CanvasGroup Panel(string name, GameObject hud)
    {
        var group = Go(name, hud).AddComponent<CanvasGroup>();
        group.alpha = 0;
        return group;
    }

    /// <summary>
    /// Each SmartButton has one Image with a single pressed grey, and is placed by UIPosOffset with
    /// the given offsets.
    /// </summary>
    static SmartButton Smart(string name, GameObject parent, int xOffset, int yOffset)
    {
        var go = Go(name, parent);
        var button = go.AddComponent<SmartButton>();
        button.TargetImage = new[] { go.AddComponent<Image>() };
        button.ColorDown = new[] { new Color(0.5f, 0.5f, 0.5f) };
        var place = go.AddComponent<UIPosOffset>();
        place.xOffset = xOffset;
        place.yOffset = yOffset;
        return button;
    }

    static void Game()
    {
        // No contact solver holds the runner up, so it starts high enough to fall for a few seconds.
        var runner = Go("Runner", ui: false).At(0, 40, 0);
        var player = runner.AddComponent<Player>();
        // With gravity and no contact solver, a fall from y 40 reaches y 0 after about
        // √(2·40/9.81) ≈ 2.9 s. That is some 171 frames at timeScale 1.
        runner.AddComponent<Rigidbody>();
        // Two trucks, at z 0 and z 25.
        Truck(0);
        Truck(25);
        var direction = Go("Direction", ui: false).At(0, 1, 50);
        // Turning 90° about y makes the Direction trigger face +x, towards the Goal at x 40 on the
        // same line z 50.
        direction.transform.Rotate(0, 90, 0);
        direction.AddComponent<Collider>().isTrigger = true;
        Go("Goal", ui: false).At(40, 1, 50).AddComponent<Collider>().isTrigger = true;
        // Ground is a solid collider, so "hit Ground" sends OnCollisionEnter rather than
        // OnTriggerEnter.
        Go("Ground", ui: false).At(0, -1, 0).AddComponent<Collider>();

        var canvas = Go("HUD");
        var hud = canvas.AddComponent<HUDgame>();
        player.MyHUDgame = hud;
        hud.StarColors = Medals;
        var bar = Go("LevelBar", canvas);
        bar.AddComponent<UIPosOffset>().yOffset = -60;
        // These casts hold because Go gave every UI object a RectTransform.
        hud.LevelBarC = (RectTransform)bar.transform;
        hud.LevelBarL = (RectTransform)Go("LevelBarL", bar).transform;
        hud.LevelBarR = (RectTransform)Go("LevelBarR", bar).transform;
        hud.LevelBarText = Label("LevelBarText", bar);

        hud.CGgame = Panel("GamePanel", canvas);
        // The mobile controls sit under the game panel, which starts at alpha 0.
        hud.MobileControls = Go("MobileControls", hud.CGgame.gameObject);
        hud.SmartButtonLeft = Smart("Left", hud.MobileControls, 40, 40);
        hud.SmartButtonLeft.GetComponent<UIPosOffset>().LeftLimit = -450;
        hud.SmartButtonRight = Smart("Right", hud.MobileControls, 110, 40);
        hud.SmartButtonJump = Smart("Jump", hud.MobileControls, -60, 40);
        hud.SmartButtonJump.GetComponent<UIPosOffset>().RightLimit = 440;
        var stick = Go("Joystick", hud.MobileControls);
        stick.AddComponent<EmptyGraphic>();
        var joystick = stick.AddComponent<CanvasJoystick>();
        // Back and knob share the point (300, 300) and are 150 and 60 wide. So "press Joystick 300
        // 300" presses at their common centre.
        joystick.buttonBack = (RectTransform)Go("JoystickBack", stick).At(300, 300, 0).transform;
        joystick.buttonKnob = (RectTransform)Go("JoystickKnob", stick).At(300, 300, 0).transform;
        joystick.buttonBack.sizeDelta = new Vector2(150, 150);
        joystick.buttonKnob.sizeDelta = new Vector2(60, 60);
        player.CanvasJoystickMove = joystick;
        hud.Tips = Go("Tips", canvas);

        hud.CGlose = Panel("LosePanel", canvas);
        // The lose panel is built before the win panel, so "click Repeat" or "click Menu" reaches
        // the lose panel's button first. Both panels call the same handlers.
        Btn("Repeat", hud.CGlose.gameObject, () => { hud.OnButtonPressed_Repeat(); hud.PlayButtonSound(); });
        Btn("Menu", hud.CGlose.gameObject, () => { hud.OnButtonPressed_Menu(); hud.PlayButtonSound(); });

        hud.CGwin = Panel("WinPanel", canvas);
        var win = hud.CGwin.gameObject;
        hud.LevelClearText = Label("LevelClearText", win);
        hud.CurrentTimeIcon = Go("CurrentTimeIcon", win).AddComponent<Image>();
        hud.CurrentTimeText = Label("CurrentTimeText", win);
        hud.BestTimeIcon = Go("BestTimeIcon", win).AddComponent<Image>();
        hud.BestTimeText = Label("BestTimeText", win);
        hud.GoldTimeText = Label("GoldTimeText", win);
        hud.SilverTimeText = Label("SilverTimeText", win);
        hud.BronzeText = Label("BronzeText", win);
        Btn("Repeat", win, () => { hud.OnButtonPressed_Repeat(); hud.PlayButtonSound(); });
        // Next exists only on the win panel.
        Btn("Next", win, () => { hud.OnButtonPressed_Next(); hud.PlayButtonSound(); });
        Btn("Menu", win, () => { hud.OnButtonPressed_Menu(); hud.PlayButtonSound(); });

        hud.CGrate = Panel("RatePanel", canvas);
        hud.LevelClearText_RATE = Label("LevelClearText_RATE", hud.CGrate.gameObject);
        // Rate and No pass true and false to OnRatePressed, each followed by the click sound.
        Btn("Rate", hud.CGrate.gameObject, () => { hud.OnRatePressed(true); hud.PlayButtonSound(); });
        Btn("No", hud.CGrate.gameObject, () => { hud.OnRatePressed(false); hud.PlayButtonSound(); });

        var follower = Go("Follower", ui: false).AddComponent<AttachGameObject>();
        // The follower's target is a non-public field, so it is set by reflection. Without such a
        // field, GetField returns null and SetValue throws.
        typeof(AttachGameObject).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(follower, runner.transform);
        var delay = Go("DelayActive", ui: false).AddComponent<DelayActiveObject>();
        delay.delay = 1;
        // Delayed is a child of DelayActive and is switched off itself, so activating the root at
        // the end of Build leaves it inactive.
        delay.target = Go("Delayed", delay.gameObject, false);
        delay.target.SetActive(false);
    }
}
