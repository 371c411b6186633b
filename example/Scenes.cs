// The scenes and prefabs of the game, built in code as the editor's scene files would hold them:
// the objects, names, tags and components that the scripts look up, with their serialized fields
// set. Sprites and clips are blank placeholders. The start and the tests both load scenes from here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code, one static method per scene. Load runs from the engine stub's scene
/// load, after the previous scene's unkept roots are destroyed and before the new objects are
/// woken.
/// </summary>
public static class Scenes
{
    /// <summary>The engine's scene loader: builds the named scene.</summary>
    public static void Load(string name)
    {
        // Common runs first for every name, including the stages, so each scene holds a camera,
        // GameProperty, BGM and AdMobManager. Only Title receives the camera, to add a component
        // to it.
        GameObject camera = Common();
        switch (name)
        {
            case "Title": Title(camera); break;
            case "StageSelect": StageSelect(); break;
            case "UniformSelect": UniformSelect(); break;
            case "Clear": Clear(); break;
            case "GameOver": GameOver(); break;
            default:
                // Any other name must be a stage from Stage1-1 up to Stage5-20. "Stage3-7" passes,
                // while "Stage6-1", "Stage1-0" and "Stage1-21" throw. Every name that passes gets
                // the same layout from Stage.
                if (!Regex.IsMatch(name, "^Stage[1-5]-([1-9]|1[0-9]|20)$")) throw new ArgumentException("No scene named " + name);
                Stage();
                break;
        }
    }

    /// <summary>What every scene holds; the copies in a later scene destroy themselves.</summary>
    static GameObject Common()
    {
        // A z of -10 puts the camera behind the z = 0 plane that the other objects use.
        GameObject camera = Obj("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Obj("GameProperty").AddComponent<GameProperty>();
        GameObject bgm = Obj("BGM");
        // The music gets a 120-second blank clip. Other clips default to half a second.
        bgm.AddComponent<AudioSource>().clip = Clip("bgm", 120);
        bgm.AddComponent<BGM>();
        Obj("AdMobManager").AddComponent<AdMobManager>();
        return camera;
    }

    static void Title(GameObject camera)
    {
        camera.AddComponent<bak_AspectAuto>();
        GameObject background = Obj("BackGround");
        background.AddComponent<SpriteRenderer>().sprite = Sprite("Title_BackGround");
        background.AddComponent<AspectAuto>();
        Obj("TitleInit").AddComponent<TitleInit>();
        Button("StartButton");
        Button("StageSelectButton");
        Button("UniformSelectButton");
    }

    static void StageSelect()
    {
        GameObject background = Obj("BackGround");
        background.AddComponent<SpriteRenderer>().sprite = Sprite("Level1_BackGround");
        background.AddComponent<FullScreenSprite>();
        for (int level = 1; level <= 5; level++)
        {
            GameObject button = Obj("Level" + level + "Button");
            Sprite select = Sprite("Level" + level + "_Select");
            // Only level 1 shows its select sprite at first. Levels 2 to 5 start with their lock
            // sprite, while the SpriteController on each button still gets all three of that
            // level's sprites.
            button.AddComponent<Image>().sprite = level == 1 ? select : Sprite("Level" + level + "_Lock");
            Add<SpriteController>(button, "SelectSprite", select, "nonSelectSprite", Sprite("Level" + level + "_nonSelect"),
                "backGround", Sprite("Level" + level + "_BackGround"));
        }
        // The twenty stage buttons are built with Obj rather than Button, so they get no
        // AudioSource or click clip. Their labels always read "1-1" to "1-20", whichever level is
        // chosen.
        for (int no = 1; no <= 20; no++)
        {
            GameObject button = Obj("Stage" + no + "Button");
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<ButtonController>();
            Label("StageName", button, "1-" + no);
            Label("Stars", button, "");
        }
        GameObject init = Obj("StageSelectInit");
        // This SpriteController is added without Add, so its serialized fields keep their
        // defaults.
        init.AddComponent<SpriteController>();
        init.AddComponent<StageSelectInit>();
        Button("BackButton");
    }

    static void UniformSelect()
    {
        for (int id = 1; id <= 5; id++)
        {
            GameObject uniform = Obj("Uniform" + id);
            uniform.AddComponent<Image>().sprite = Sprite("uniform" + id);
            uniform.AddComponent<Outline>();
            GameObject rockImage = Obj("RockImage", uniform);
            rockImage.AddComponent<Image>().sprite = Sprite("RockImage");
            // Uniform 1 is always unlocked: its lock image starts inactive.
            rockImage.SetActive(id > 1);
        }
        Obj("SelectUniformController").AddComponent<SelectUniformController>();
        Button("BackButton");
    }

    static void Stage()
    {
        // Values passed to Add must already have the field's exact type, because SetValue does not
        // convert them. The 10 here is an int, while countSec and the speeds below are passed as
        // floats.
        Add<GameDirector>(Obj("GameDirector"), "life", 10);
        GameObject canvas = Obj("Canvas");
        GameObject icon = Obj("Icon", canvas);
        icon.AddComponent<Image>();
        Label("LifeText", icon, "");
        Label("StageNameText", canvas, "");

        // Obj("Axis") is a root at the origin, and the cannon sits under it at (-6, -3).
        GameObject cannon = Obj("Cannon", Obj("Axis"), -6, -3);
        cannon.AddComponent<CannonController>();
        cannon.AddComponent<AudioSource>();
        Add<SoundController>(cannon, "sounds", new[] { Clip("cannon01"), Clip("cannon02") });
        // The stop counter is a label inside a Canvas that belongs to the cannon, so it lives in
        // the cannon's hierarchy.
        Add<StopCountController>(Label("StopCountText", Obj("Canvas", cannon), ""), "countSec", 3f);
        Player(cannon);
        // Player is called twice. The first copy sits in the cannon as the scene's player. The
        // second is a root marked as a prefab, so the engine stub's Scene leaves it out and it
        // receives no Awake, Start or Update.
        Add<PlayerGenerator>(Obj("PlayerGenerator"), "PlayerPrefab", Engine.Prefab(Player(null)));

        GameObject simulator = Obj("AddForceSimulatePrefab");
        simulator.AddComponent<AddForceSimulatePrefab>();
        GameObject simLine = Obj("SimLine", simulator);
        GameObject ball = Collider(Obj("Ball", simulator));
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BallController>();
        // The LineRenderer is added while the arguments are evaluated, so it is on SimLine before
        // the ShotGuideLineSimulator is added. It is then stored in the simulator's line field.
        Add<ShotGuideLineSimulator>(simLine, "target", ball.transform, "line", simLine.AddComponent<LineRenderer>());

        Collider(Obj("GoalPrefab", null, 6, -2)).AddComponent<GoalController>();
        // The spike's sounds field takes a single clip, whereas the cannon and Bound pass arrays.
        // Each value follows its own field's type.
        Add<SpikeController>(Sounding(Collider(Obj("SpikeBallPrefab", null, 0, 2))), "sounds", Clip("spike"));
        Add<DamageObjectController>(Sounding(Collider(Obj("Needle", null, -2, 3))), "sounds", Clip("damage"));
        // Killer is a child of KillerBase, and both carry a collider.
        GameObject killer = Sounding(Collider(Obj("Killer", Collider(Obj("KillerBase", null, 5, 3)))));
        Add<KillerController>(killer, "sounds", Clip("killer"), "speed", 5f, "isFireTriggerMove", true);
        Add<MoveBoardController>(Collider(Obj("MoveBoard", null, 0, -1)), "speed", 2f, "isFireTriggerMove", true);
        GameObject rotateAxis = Obj("RotateAxis", null, 3, 0);
        Add<RotateController>(rotateAxis, "speed", 2f, "isFireTriggerMove", true);
        Collider(Obj("RotateBar", rotateAxis, 1, 0));
        GameObject portals = Obj("Portal");
        Collider(Obj("PortalA", portals, -3, 3)).AddComponent<Portal>();
        GameObject portalB = Collider(Obj("PortalB", portals, 3, -3));
        // PortalB is turned 90 degrees about z. PortalA keeps no rotation.
        portalB.transform.localRotation = Quaternion.Euler(0, 0, 90);
        portalB.AddComponent<Portal>();
        Add<BoundController>(Sounding(Collider(Obj("Bound", null, -2, -4))), "boundlevel", 1.2f, "sounds", new[] { Clip("bound") });
        Collider(Obj("AnimationCollider", null, 1, 1));
        // These two objects get 1.4 by 1.4 colliders instead of the default 1 by 1.
        Collider(Obj("NotapObject1", null, 8.2f, 4.3f), 1.4f, 1.4f);
        Collider(Obj("NotapObject2", null, 6.8f, 4.3f), 1.4f, 1.4f);

        GameObject pauseButton = Obj("PauseButton");
        // The pause menu is built here but marked as a prefab, so it stays out of the scene until
        // something copies it.
        Add<PauseGenerator>(pauseButton, "pauseUIPrefab", PauseMenu());
        pauseButton.AddComponent<PositionTrack>();
        GameObject background = Obj("StageBackground");
        background.AddComponent<SpriteRenderer>().sprite = Sprite("Stage_BackGround");
        background.AddComponent<BackgroundController>();
    }

    /// <summary>The player, in the cannon of the scene or, with no parent, as the prefab.</summary>
    static GameObject Player(GameObject cannon)
    {
        GameObject player = Obj("PlayerPrefab", cannon);
        player.tag = "Player";
        Add<PlayerController>(player, "power", 10, "uniformA", Sprites("uniformA"), "uniformB", Sprites("uniformB"),
            "sound01", Clip("sound01"), "sound02", Clip("sound02"));
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        // Collider returns the object it was given, so this returns the player itself.
        return Collider(player);
    }

    static GameObject PauseMenu()
    {
        GameObject menu = Obj("PauseMenu");
        menu.tag = "PauseMenu";
        menu.AddComponent<PauseController>();
        Button("TitleButton", menu);
        // Only the menu root is marked, but its TitleButton child is left out of the scene as
        // well, because the engine stub tests the root's flag.
        return Engine.Prefab(menu);
    }

    static void Clear()
    {
        Label("StageNameText", null, "");
        Label("ClearStar", null, "").AddComponent<TextUIController>();
        GameObject panel = Obj("Panel");
        panel.AddComponent<Image>();
        // Range(2, 4) yields ids 2, 3, 4 and 5, which gives four sprites. Uniform 1 is not among
        // them, matching its lock image starting inactive in UniformSelect.
        Add<UnLockImageController>(panel, "uniforms", Enumerable.Range(2, 4).Select(id => Sprite("uniform" + id)).ToArray());
        Obj("UniformImage", panel).AddComponent<Image>();
        // NextButton gets its own controller and neither the ButtonController nor the click sound
        // that Button adds.
        Obj("NextButton").AddComponent<NextButtonController>();
        Button("TitleButton");
    }

    static void GameOver()
    {
        Button("RetryButton");
        // RewardRetryButton likewise gets only its own controller, with no ButtonController or
        // click sound.
        Obj("RewardRetryButton").AddComponent<RewardRetryController>();
        Button("TitleButton");
        Button("StageSelectButton");
    }

    /// <summary>
    /// The parent is attached before localPosition is set, so x, y and z are stored as a child's
    /// local position, as the editor stores it. For example, RotateBar's (1, 0) is relative to
    /// RotateAxis at (3, 0).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>Adds a component and sets its serialized fields by name, as the inspector does.</summary>
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        // The component is added before its fields are set, so each value is written into the
        // instance already attached to the object.
        T component = gameObject.AddComponent<T>();
        // Fields come as name and value pairs, so "speed", 5f sets speed to 5. A name with no such
        // field makes GetField return null, and the call throws. Private fields are found only
        // when T declares them itself.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        }
        return component;
    }

    /// <summary>A button with its own ButtonController and a click sound.</summary>
    static GameObject Button(string name, GameObject parent = null)
    {
        GameObject button = Obj(name, parent);
        // Each button's clip is named after the button plus "_se" and lasts one second.
        button.AddComponent<AudioSource>().clip = Clip(name + "_se", 1f);
        button.AddComponent<ButtonController>();
        return button;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject label = Obj(name, parent);
        label.AddComponent<Text>().text = text;
        return label;
    }

    static GameObject Collider(GameObject gameObject, float width = 1, float height = 1)
    {
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    static GameObject Sounding(GameObject gameObject)
    {
        gameObject.AddComponent<AudioSource>();
        return gameObject;
    }

    /// <summary>
    /// Every sprite is a blank one that carries only its name and the same 4 by 3 vector.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite(name, new Vector2(4, 3));

    /// <summary>
    /// This returns five sprites, so "uniformA" gives uniformA1 through uniformA5.
    /// </summary>
    static List<Sprite> Sprites(string prefix) => Enumerable.Range(1, 5).Select(i => Sprite(prefix + i)).ToList();

    static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);
}
