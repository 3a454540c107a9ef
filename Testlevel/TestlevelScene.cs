/*
 * Build is the only public member, and Host.Load runs it once the previous objects are gone. Each
 * private helper creates one object, gives it a world position and returns it, so calls can nest.
 * Objects passed to Template stay in the scene only as sources for copies, and the live scripts
 * hold references to them. AddComponent runs Awake and Reset at once, so each script's fields are
 * assigned on the lines after it. Awake therefore sees them unset, and only Start, called by the
 * first Host.Step, sees them filled in.
 */
using UnityEngine;

/// <summary>
/// Builds in code what the Unity scene "Testlevel" holds, from the game's own scripts. The ground's
/// top is at y -1.5; level pieces are 30 units apart, with ground one unit longer so that a floored
/// placement leaves no gap. Textures and clips are blank, named after what they stand for.
/// </summary>
public static class TestlevelScene
{
    public static void Build()
    {
        // One skin object is shared by CameraMovement, Highscore and MainMenu.
        var skin = new GUISkin { name = "Skin" };

        // The door, markers and arrow are children of the piece template, so every copy of the
        // piece gets its own set. Instantiate remaps references inside the cloned tree, so each
        // copied Combination points at its own copies.
        var doorPiece = Piece("Door piece");
        var door = Part("Door", new Vector3(10, 1.5f, 0), doorPiece, new Vector3(1, 4, 4));
        door.tag = "Combination";
        var markers = Place(new GameObject("Markers"), new Vector3(10, 5, 0), doorPiece);
        for (int i = 0; i < 3; i++)
            Place(new GameObject("Marker " + (i + 1)), new Vector3(9 + i, 5, 0), markers).AddComponent<Renderer>();
        var arrow = Place(new GameObject("Arrow"), new Vector3(10, 4, 0), doorPiece);
        arrow.AddComponent<Renderer>();
        var doorLock = door.AddComponent<Combination>();
        doorLock.door = door;
        doorLock.combinationdingens = markers;
        doorLock.arrow = arrow;

        var plainPiece = Piece("Plain piece");
        Part("Crate", new Vector3(15, 1, 0), plainPiece, new Vector3(1, 1, 1));

        // The enemy is a parentless template at the origin, so nothing updates or collides with it
        // until it is copied. The creature templates lie outside its tree, so every enemy copy
        // keeps pointing at these same three templates.
        var enemy = Template(Part("Enemy", Vector3.zero, null, new Vector3(1, 1, 1)));
        enemy.tag = "Combination";
        enemy.collider.isTrigger = true;
        var enemyLock = enemy.AddComponent<Combination>();
        enemyLock.enemy = true;
        enemyLock.bear = Creature("Bear");
        enemyLock.bee = Creature("Bee");
        enemyLock.worm = Creature("Worm");

        // The rig stands at the origin while its children are placed, so their world positions
        // double as offsets that they keep as the rig moves. Those offsets are camera 0, kill zone
        // -9, remover -11 and spawner +11 on x.
        var rig = new GameObject("Camera rig");
        var mainCamera = Place(new GameObject("Main Camera"), new Vector3(0, 0, -10), rig);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        var background = Place(new GameObject("Background"), new Vector3(0, 0, 10), rig);
        background.AddComponent<Renderer>();
        background.AddComponent<MeshCollider>().size = new Vector3(20, 15, 0.1f);
        background.AddComponent<BackgroundOffset>();
        var killZone = Place(new GameObject("KillZone"), new Vector3(-9, 0, 0), rig);
        Trigger(killZone);
        killZone.AddComponent<AudioSource>();
        killZone.AddComponent<KillZone>().GameOver = new AudioClip("GameOver", 2);
        Trigger(Place(new GameObject("RemoveCombination"), new Vector3(-11, 0, 0), rig)).AddComponent<RemoveCombination>();
        var spawner = Place(new GameObject("EnemySpawner"), new Vector3(11, 2, 0), rig);
        spawner.AddComponent<EnemySpawner>().enemy = enemy;
        var movement = rig.AddComponent<CameraMovement>();
        movement.background = new[] { doorPiece, plainPiece };
        movement.numberOfDoors = 0;
        movement.spawner = new[] { spawner };
        movement.menu = new AudioClip("menu", 3);
        movement.background1 = new AudioClip("background1", 4);
        movement.background2 = new AudioClip("background2", 5);
        movement.skinStyle = skin;
        rig.AddComponent<AudioSource>();

        var player = Place(new GameObject("Player"), new Vector3(0, -0.5f, 0), null);
        Place(new GameObject("Body"), player.transform.position, player).AddComponent<Animator>();
        var mouth1 = Place(new GameObject("Mouth 1"), player.transform.position, player);
        mouth1.AddComponent<Animator>();
        var mouth2 = Place(new GameObject("Mouth 2"), player.transform.position, player);
        mouth2.AddComponent<Animator>();
        var shooter = player.AddComponent<ThirdPersonShooter>();
        shooter.jump = new[] { new AudioClip("Jump 1", 0.5f), new AudioClip("Jump 2", 0.5f) };
        shooter.mouth1 = mouth1;
        shooter.mouth2 = mouth2;
        shooter.jumpHeight = 2;
        var noise = player.AddComponent<MakeSomeNoise>();
        noise.Clip1 = new AudioClip("Note blue", 1);
        noise.Clip2 = new AudioClip("Note yellow", 1);
        noise.Clip3 = new AudioClip("Note red", 1);
        noise.mouth1 = mouth1;
        noise.mouth2 = mouth2;
        // The three particle objects start inactive (see Particles), so Host neither updates them
        // nor lists them while they stay that way.
        noise.blue = Particles("Blue", player);
        noise.yellow = Particles("Yellow", player);
        noise.red = Particles("Red", player);
        player.AddComponent<AudioSource>();
        player.AddComponent<Renderer>();

        Part("Ground", new Vector3(5.5f, -2, 0), null, new Vector3(51, 1, 4));
        var crate = Part("Crate", new Vector3(5, -1, 0), null, new Vector3(1, 1, 1));
        crate.AddComponent<Rigidbody>();

        var flag = Template(Part("Record flag", Vector3.zero, null, new Vector3(0.5f, 3, 4)));
        flag.collider.isTrigger = true;
        flag.AddComponent<newRecord>().mycolor = Color.red;
        var score = new GameObject("Highscore").AddComponent<Highscore>();
        score.recordFlag = flag;
        score.mycolor = Color.grey;
        score.skinStyle = skin;

        var menu = new GameObject("Main menu").AddComponent<MainMenu>();
        menu.startButton = Picture("Start");
        menu.optionsButton = Picture("Options");
        menu.MuteButton = Picture("Mute");
        menu.UnmuteButton = Picture("Unmute");
        menu.startButtonStyle = skin;

        new GameObject("Level parts").AddComponent<AllowedLevelparts>();
        var light = new GameObject("Light");
        light.AddComponent<Light>();
        light.AddComponent<FlickeringLight>();

        // The editor's target is a separate template named Crate that holds only a Transform. It
        // is not either of the crate parts above.
        var barrel = Template(Part("Barrel", Vector3.zero, null, new Vector3(1, 1, 1)));
        barrel.AddComponent<Rigidbody>();
        var editor = new GameObject("Editor").AddComponent<ChangePrefab>();
        editor.target = Template(new GameObject("Crate"));
        editor.source = barrel;
    }

    /// <summary>
    /// The parent is set before the position, and changing the parent leaves the position
    /// unchanged. The child therefore keeps the given world position and from then on moves
    /// whenever the parent is moved.
    /// </summary>
    static GameObject Place(GameObject g, Vector3 position, GameObject parent)
    {
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = position;
        return g;
    }

    /// <summary>
    /// This only sets a flag, and AddComponent calls Awake and Reset without checking it. Scripts
    /// on a template therefore still get both at build time, while Start, Update, triggers and
    /// finds skip the template and everything under it.
    /// </summary>
    static GameObject Template(GameObject g)
    {
        Host.MakeTemplate(g);
        return g;
    }

    /// <summary>An object with a Renderer and a box of the given size.</summary>
    static GameObject Part(string name, Vector3 position, GameObject parent, Vector3 size)
    {
        var g = Place(new GameObject(name), position, parent);
        g.AddComponent<Renderer>();
        g.AddComponent<Collider>().size = size;
        return g;
    }

    static GameObject Trigger(GameObject g)
    {
        var box = g.AddComponent<Collider>();
        box.size = new Vector3(1, 40, 4);
        box.isTrigger = true;
        return g;
    }

    /// <summary>A level-piece template whose origin is its left edge, with ground along its 30 units.</summary>
    static GameObject Piece(string name)
    {
        // The piece is marked before anything is attached, and the objects later placed under it
        // count as templates through their parent.
        var piece = Template(new GameObject(name));
        piece.AddComponent<Renderer>();
        var ground = piece.AddComponent<Collider>();
        ground.center = new Vector3(15, 0, 0);
        ground.size = new Vector3(31, 1, 4);
        return piece;
    }

    static GameObject Creature(string name)
    {
        var creature = Template(new GameObject(name));
        creature.tag = "Combination";
        var controller = creature.AddComponent<CharacterController>();
        controller.radius = 0.4f;
        controller.height = 0.8f;
        creature.AddComponent<EnemyParameter>();
        creature.AddComponent<AudioSource>();
        creature.AddComponent<Renderer>();
        return creature;
    }

    static GameObject Particles(string name, GameObject player)
    {
        var particles = Place(new GameObject(name), player.transform.position, player);
        particles.AddComponent<ParticleSystem>();
        // While inactive it is neither updated nor listed, but it still follows the player because
        // the player is its parent.
        particles.SetActive(false);
        return particles;
    }

    static Texture2D Picture(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }
}
