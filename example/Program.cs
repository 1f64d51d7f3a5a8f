// The start: builds the two scenes in code (Unity would load them from scene files), runs the frame loop, reads commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Templates made once in Start and handed to every weapon; after the Clear below they sit
    /// outside all scenes.
    /// </summary>
    static GameObject bullet, spawner;
    /// <summary>
    /// The pistol and knife templates; each build of the level hands this same array to ConfLevel.
    /// </summary>
    static GameObject[] weapons;

    /// <summary>
    /// Prints the menu's report, then runs one command per input line until input ends or
    /// Application.Quit clears isPlaying; a bad command, such as an unknown key or a count that is
    /// not a number, prints its exception message and the loop goes on.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.Write(State());
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
            try { Console.Write(Command(line)); } catch (Exception e) { Console.WriteLine(e.Message); }
    }

    public static void Start()
    {
        // Index order matters: LoadLevel(0) below picks Menu, and State names the scene by
        // Application.loadedLevel; a builder runs only when Engine.Frame carries out a pending
        // load, and each run builds the scene anew.
        Engine.scenes = new() { ("Menu", Menu), ("LevelUltime", Level) };
        bullet = Make("Bullet");
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<SphereCollider>().radius = 0.25f;
        Picture(bullet, "Sprite");
        var script = bullet.AddComponent<BulletScript>();
        (script.Hit, script.Death) = (Sound("Hit", bullet), Sound("Death", bullet));
        // The spawner must exist before the weapons, because Weapon copies the current values of
        // bullet and spawner into each weapon.
        spawner = Make("BulletSpawner");
        weapons = new[] { Weapon("01Pistol", "1", 0.3f, 500, 12), Weapon("02Knife", "5", 0.5f, 300, 20) };
        // Clear only drops them from the list; unlike Engine.Remove it does not mark them
        // destroyed, so they still test true and can be instantiated later.
        Engine.scene.Clear(); // prefabs are assets, kept out of every scene
        // LoadLevel only records the index; Step runs the frame that builds the menu and then the
        // frame that starts its scripts.
        Application.LoadLevel(0);
        Step();
    }

    static void Menu()
    {
        // global:: is needed because inside Program the name Menu means the method being declared,
        // not the script class.
        var menu = Make("Menu").AddComponent<global::Menu>();
        menu.PanelChoice = Panel("PanelChoice", "Play | Controls | Exit");
        menu.PanelControls = Panel("PanelControls", "ZQSD: move | Mouse0: shoot | Mouse1: throw | E: take");
    }

    static void Level()
    {
        var player = Character("Player", "Player", 0, 0, 0);
        // With the stub's Rigidbody each frame divides the velocity by 1 + 10 × 0.02 = 1.2, so a
        // speed of 6 with no force drops to 5.
        player.AddComponent<Rigidbody>().drag = 10;
        player.AddComponent<BehaviorPlayer>().speed = 30;
        var stuff = player.AddComponent<StuffPlayer>();
        (stuff.WeaponTake, stuff.Death, stuff.Bodies) = (Sound("WeaponTake"), Sound("Death"), Sprites("PlayerPistol", "PlayerKnife"));
        Enemy("Enemy1", 3, 7, 180);
        // Enemy returns the EnemyIA script, so this enemy's patrol fields can be set on the next
        // line.
        var patrol = Enemy("Enemy2", -6, 4, 0);
        (patrol.isPartrolling, patrol.positionPatrol) = (true, new Vector3(-6, 0, 10));
        // Three spawn points at (2, 0), (-2, -2) and (0, -4), which are found later by their
        // SpawnWeapon tag.
        foreach (var (x, z) in new[] { (2, 0), (-2, -2), (0, -4) }) Place(Make("SpawnWeapon", null, "SpawnWeapon"), x, z, 0);
        // The same hidden HUD object goes to both the end-of-level canvas and ConfLevel.
        var hud = Panel("HUD", "", false);
        var end = Make("Canvas").AddComponent<HUD_Victory>();
        (end.hud, end.victory, end.game_over) = (hud, Panel("Victory", "Victory!", false), Panel("GameOver", "Game over", false));
        var conf = Make("ConfLevel").AddComponent<ConfLevel>();
        (conf.bodies, conf.heads, conf.spritesWeapon, conf.weapon, conf.hud) =
            (Sprites("Body1", "Body2"), Sprites("Head1", "Head2"), Sprites("EnemyPistol", "EnemyKnife"), weapons, hud);
        // The MainCamera tag is what makes Camera.main return this camera, because the stub looks
        // it up by tag.
        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>().Player = player;
    }

    // Child 0 holds the sprites: 0 body, 1 head, 2 feet, 3 the weapon in hand.
    static GameObject Character(string name, string tag, float x, float z, float yaw)
    {
        var c = Place(Make(name, null, tag), x, z, yaw);
        // A solid sphere of radius 0.5: two characters touch when their centres are less than 1
        // apart, and only the first frame of a touch sends OnCollisionEnter.
        c.AddComponent<SphereCollider>();
        var sprites = Make("Sprites", c);
        Picture(sprites, "Body").sortingLayerName = "Body";
        Picture(sprites, "Head").sortingLayerName = "Head";
        Picture(sprites, "Feet");
        Picture(sprites, "Hand");
        return c;
    }

    static EnemyIA Enemy(string name, float x, float z, float yaw)
    {
        var e = Character(name, "Enemy", x, z, yaw);
        e.AddComponent<NavMeshAgent>();
        return e.AddComponent<EnemyIA>();
    }

    // Child 0 is the weapon's sprite; Weapon.ContructSpawner adds its bullet spawner as child 1.
    static GameObject Weapon(string name, string bulletSprite, float delay, float bulletSpeed, int ammo)
    {
        var w = Make(name, null, "Weapon");
        // A trigger collider: while something overlaps it, OnTriggerStay is sent every frame
        // instead of OnCollisionEnter.
        w.AddComponent<SphereCollider>().isTrigger = true;
        w.AddComponent<Rigidbody>().drag = 5;
        // Substring(2) drops the two-character prefix, so 01Pistol draws the sprite Pistol.
        Picture(w, name.Substring(2));
        // The ammo count is stored in the field Armor.
        var weapon = w.AddComponent<Weapon>();
        (weapon.Bullet, weapon.BulletSpawner, weapon.Delay, weapon.BulletSpeed, weapon.Armor) = (bullet, spawner, delay, bulletSpeed, ammo);
        // The bullet sprite's name tells the weapons apart; the tests treat 5 as the knife.
        weapon.SpriteBullet = Sprites(bulletSprite)[0];
        weapon.SoundWeapon = w.AddComponent<AudioSource>();
        return w;
    }

    /// <summary>
    /// A GameObject joins Engine.scene as soon as it is constructed, so anything made here belongs
    /// to the scene being built; a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        return o;
    }
    static GameObject Place(GameObject o, float x, float z, float yaw)
    {
        o.transform.position = new Vector3(x, 0, z);
        o.transform.eulerAngles = new Vector3(0, yaw, 0);
        return o;
    }
    static SpriteRenderer Picture(GameObject parent, string name)
    {
        var r = Make(name, parent).AddComponent<SpriteRenderer>();
        r.sprite = Sprites(name)[0];
        return r;
    }
    /// <summary>
    /// Each call makes new Sprite objects, so two sprites with the same name are still different
    /// instances.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();
    static AudioSource Sound(string name, GameObject parent = null) => Make(name, parent).AddComponent<AudioSource>();
    /// <summary>
    /// State prints the Text script's text; a hidden panel is skipped both by State and by
    /// GameObject.Find.
    /// </summary>
    static GameObject Panel(string name, string text, bool shown = true)
    {
        var p = Make(name);
        p.AddComponent<Text>().text = text;
        p.SetActive(shown);
        return p;
    }

    // One more frame after a scene loads, so that it has started.
    static void Step()
    {
        if (Engine.Frame()) Engine.Frame();
    }

    // "N [KEY ...] [mouse X Y]" holds keys for N frames; "click OBJECT METHOD [true|false]" is a UI button.
    public static string Command(string line)
    {
        // Keys are released at every command, so they are held only during this command's frames;
        // the mouse position is never reset and stays where the last command put it.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.keys.Clear();
        if (w.Length == 0) return State();
        if (w[0] == "click")
        {
            // Only active objects are found; any words after the method must be true or false, and
            // a missing method word throws, which Main prints.
            var o = GameObject.Find(w[1]);
            if (o == null || !Engine.Send(o, w[2], w.Skip(3).Select(a => (object)bool.Parse(a)).ToArray()))
                return $"no method {w[2]} on an active object named {w[1]}\n";
            // Runs a frame so that a scene load asked for by the button happens before the report.
            Step();
            return State();
        }
        for (int i = 1; i < w.Length; i++)
            if (w[i] == "mouse") Input.mousePosition = new Vector3(int.Parse(w[++i]), int.Parse(w[++i]), 0);
            else Input.keys.Add(Enum.Parse<KeyCode>(w[i]));
        // A count of 0 or less runs no frame, and each Step runs two frames when a scene loads.
        for (int n = int.Parse(w[0]); n > 0; n--) Step();
        return State();
    }

    // The scene, each active object with a script (x, z, facing, text) and the sounds played since last time.
    public static string State()
    {
        var s = $"scene {Engine.scenes[Application.loadedLevel].name}\n";
        // Text derives from MonoBehaviour, so UI panels are listed; sprite children, which hold
        // only renderers, are not.
        foreach (var o in Engine.scene.Where(o => o.activeInHierarchy && o.GetComponent<MonoBehaviour>() != null))
        {
            var p = o.transform.position;
            var text = o.GetComponent<Text>();
            // Newlines in a text are escaped to keep one object per line, and facing is the yaw
            // rounded to a whole degree in 0..360.
            s += $"  {o.name} x={p.x:0.00} z={p.z:0.00} facing={o.transform.eulerAngles.y:0}{(text ? $" text=\"{text.text.Replace("\n", "\\n")}\"" : "")}\n";
        }
        s += $"sounds: {string.Join(", ", AudioSource.played)}\n";
        // Clearing here makes each report list only the sounds played since the previous report.
        AudioSource.played.Clear();
        return s;
    }
}
