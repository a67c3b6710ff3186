/*
 * Assembles the intro scene in code. Each object is made with Make, given a kinematic body and a
 * box collider where it moves or is touched, and then its controller's public fields are filled
 * in. Build first calls BuildSetting for the manager, music, background props, ground and trigger
 * walls. It then builds the player, the jeep, the developer note and the main menu, and finally
 * links the menu, note and jeep to one another. The returned object keeps the controllers, so a
 * host such as Program can watch their state.
 */
using UnityEngine;

/// <summary>
/// The opening scene "Intro Outside", built from the real classes as the engine would load it.
/// Art and sound are blank placeholders: an empty sprite, silent clips with a length.
/// </summary>
public class IntroOutsideScene
{
    /// <summary>
    /// Handles to the scene's controllers, filled in by Build and BuildSetting; Program reads jeep,
    /// player and mainMenu to follow the sequence.
    /// </summary>
    public Game_Manager gameManager;
    public BackgroundMusic_Controller music;
    public Background_Moving_Object_List_Controller props;
    public Jeep_Intro_Controller jeep;
    public Player_Outside_Intro_Controller player;
    public MainMenu_Controller mainMenu;
    public Note_From_Developer_Controller note;

    /// <summary>Call inside Engine.NewScene, or from SceneManager.sceneLoaded, so that Awake follows the build.</summary>
    public static IntroOutsideScene Build()
    {
        var scene = new IntroOutsideScene();
        // BuildSetting fills gameManager, music and props on the same object that Build returns.
        scene.BuildSetting();

        GameObject player = Make("Player", 0, 0);
        // Trigger scripts such as EscapeRoomLavaController and Laser_Controller recognise the
        // player by comparing against this tag.
        player.tag = "Player";
        Body(player);
        // The player's box is solid, unlike the jeep's trigger box. Its 1-unit height puts its
        // bottom at y = -0.5, exactly on top of the ground built at y = -1 with height 1.
        Box(player, 1, 1, false);
        player.AddComponent<SpriteRenderer>().sprite = new Sprite();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        scene.player = player.AddComponent<Player_Outside_Intro_Controller>();
        scene.player.particleSystem = player.AddComponent<ParticleSystem>();
        scene.player.PlayerWalkingOutside = Clip("Walking Outside", 0.5f);
        // Program's first step waits for this flag to turn true, so it must start false.
        scene.player.followJeep = false;

        GameObject jeep = Make("Jeep", -10, 0);
        Body(jeep);
        // The jeep is placed 10 units to the left of the player, and its 2×1 collider is a
        // trigger.
        Box(jeep, 2, 1, true);
        jeep.AddComponent<Animator>();
        jeep.AddComponent<AudioSource>();
        jeep.AddComponent<SpriteRenderer>().sprite = new Sprite();
        scene.jeep = jeep.AddComponent<Jeep_Intro_Controller>();
        scene.jeep.firstMoveSpeed = 5;
        scene.jeep.firstSlowDownSpeed = 0.5f;
        scene.jeep.secondMoveSpeed = 5;
        scene.jeep.jeepOutOfWaitTime = 1;
        // Make sets the world position before parenting, and Unity's SetParent keeps world
        // position by default. So the exhaust sits one unit behind the jeep at (-10, 0), and the
        // dirt sits half a unit below it.
        scene.jeep.exhaustParticles = Make("Exhaust", -11, 0, jeep).AddComponent<ParticleSystem>();
        scene.jeep.dirtParticles = Make("Dirt", -10, -0.5f, jeep).AddComponent<ParticleSystem>();
        scene.jeep.jeepStartSound = Clip("Jeep Start", 1);
        scene.jeep.jeepRunningSound = Clip("Jeep Running", 2);
        scene.jeep.jeepGetOut = Clip("Jeep Get Out", 0.5f);
        scene.jeep.jeepStopEngineSound = Clip("Jeep Stop Engine", 0.5f);
        // This reference needs the player object built above, which is why the player comes first.
        scene.jeep.playersSprite = player.GetComponent<SpriteRenderer>();

        scene.note = Make("Note From Developer", 0, 0).AddComponent<Note_From_Developer_Controller>();
        // The container starts at (0, 10), the same as noteHiddenPoint, so the note begins out of
        // view and moves to (0, 2) when shown.
        scene.note.noteContainerTransform = Make("Note Container", 0, 10, scene.note.gameObject).transform;
        scene.note.noteHiddenPoint = new Vector2(0, 10);
        scene.note.noteDisplayPoint = new Vector2(0, 2);
        scene.note.noteOpenSpeed = scene.note.noteCloseSpeed = 10;

        scene.mainMenu = Make("Main Menu Controller", 0, 0).AddComponent<MainMenu_Controller>();
        scene.mainMenu.mainMenu = Make("Main Menu", 0, 0);
        // The menu starts hidden until MainMenu_Controller.RevealMenu. Program's second step waits
        // for it to become active.
        scene.mainMenu.mainMenu.SetActive(false);
        // MainMenu_Controller.Update reads the note's menuDisabled and calls the jeep on Submit,
        // so both links must be set before the first frame. The jeep gets the menu back on the
        // next line.
        scene.mainMenu.note_From_Developer_Controller = scene.note;
        scene.mainMenu.jeep_Intro_Controller = scene.jeep;
        scene.jeep.mainMenu_Controller = scene.mainMenu;
        return scene;
    }

    /// <summary>The parts around the jeep and the player: manager, music, props, ground and triggers.</summary>
    public void BuildSetting()
    {
        gameManager = Make("GameManager", 0, 0).AddComponent<Game_Manager>();

        GameObject musicObject = Make("BackgroundMusic", 0, 0);
        // Clip(…, 60) gives 60 × 44100 = 2,646,000 mono samples.
        musicObject.AddComponent<AudioSource>().clip = Clip("Intro Music", 60);
        music = musicObject.AddComponent<BackgroundMusic_Controller>();

        props = Make("Background Moving Objects", 0, 0).AddComponent<Background_Moving_Object_List_Controller>();
        // Both props share moveSpeed 2 from Prop; only their spawn heights differ (0.5 for the
        // cactus, 0 for the rock).
        props.listOfObjects = new[] { Prop("Cactus", 0.5f), Prop("Rock", 0) };
        props.minSpawnTime = 2;
        props.maxSpawnTime = 5;
        props.spawnPosition = new Vector2(15, 0);
        // The limit trigger at x = -15 lies 30 units from spawnPosition x = 15, across the jeep
        // and player.
        Box(Make("Background Moving Object Limit", -15, 0), 1, 10, true);

        Box(Make("Ground", 0, -1), 200, 1, false);
        // StopJeep at x = 20 and Player Stop at x = 26 are 4-unit-tall triggers to the right of
        // the start.
        Box(Make("StopJeep", 20, 0), 1, 4, true);
        Box(Make("Player Stop", 26, 0), 1, 4, true);
    }

    public static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        // With no parent this passes null, which leaves the object at the scene root.
        o.transform.SetParent(parent?.transform);
        return o;
    }

    public static BoxCollider2D Box(GameObject o, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    public static Rigidbody2D Body(GameObject o)
    {
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        // A kinematic body is not moved by gravity or forces; scripts move it by setting its
        // position.
        body.bodyType = RigidbodyType2D.Kinematic;
        return body;
    }

    /// <summary>
    /// The sample count is seconds × 44100, truncated: 0.5 s gives 22050 samples, one channel, not
    /// streamed.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static GameObject Prop(string name, float spawnHeight)
    {
        // A prefab object neither runs nor collides; the components added below only describe the
        // copies that Instantiate makes.
        GameObject prop = Engine.Prefab(name);
        Body(prop);
        Box(prop, 1, 1, true);
        prop.AddComponent<SpriteRenderer>().sprite = new Sprite();
        Background_Moving_Object_Controller mover = prop.AddComponent<Background_Moving_Object_Controller>();
        mover.spawnHeight = spawnHeight;
        mover.moveSpeed = 2;
        return prop;
    }
}
