/*
 * Tests drive the game as a player would, through Program.Command, then check objects found in the
 * live scene and the report text kept in output. Each test rebuilds both scenes with
 * Program.Start, directly or through Play, because the engine keeps its scenes and input in static
 * fields. Play seeds Random before the level loads, so the level's random choices repeat from run
 * to run. Place teleports the player and runs a frame, Take stands the player on a free weapon and
 * holds E, and Detects arms the player near Enemy1 and reports whether it moved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Every test plays through the scenes that the start builds, by its typed commands.
public class GameTests
{
    /// <summary>
    /// Holds the last report, so asserts can read the sounds and HUD texts left by a helper's final
    /// command.
    /// </summary>
    static string output;
    static string Run(string command) => output = Program.Command(command);
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Null once the player is gone, since destroyed objects leave Engine.scene; Object's bool
    /// conversion then makes !Player true.
    /// </summary>
    static Transform Player => Find("Player")?.transform;
    /// <summary>
    /// There is no null check here, so this throws once Enemy1 is destroyed.
    /// </summary>
    static Transform Enemy1 => Find("Enemy1").transform; // at (3, 7), facing south
    /// <summary>
    /// The tests use user 1 for the player's bullets and user 2 for the enemies'.
    /// </summary>
    static int Bullets(int user) => Engine.scene.Count(o => o.GetComponent<BulletScript>()?.User == user);

    static void Play()
    {
        Program.Start();
        Random.InitState(1); // a pistol and a knife lie on the floor
        // Command's Step gives the loaded level one more frame, so its scripts have started.
        Run("click Menu StartLevel");
    }
    static void Place(float x, float z)
    {
        Player.position = new Vector3(x, 0, z);
        Run("1");
    }
    static Weapon Take(bool melee)
    {
        var weapon = GameObject.FindGameObjectsWithTag("Weapon").Select(o => o.GetComponent<Weapon>())
            .First(w => !w.transform.parent && (w.SpriteBullet.name == "5") == melee);
        Place(weapon.transform.position.x, weapon.transform.position.z);
        Run("30 E");
        return weapon;
    }
    // Does Enemy1 come for the armed player placed at this offset from it?
    static bool Detects(float dx, float dz, string command = "1")
    {
        Play();
        Take(false);
        // Enemy1 stands at (3, 7) facing south, so a negative dz puts the player in front of it
        // and a positive one behind it.
        Place(3 + dx, 7 + dz);
        Run(command);
        Run("2");
        // The agent moves 3.5 × 0.02 = 0.07 units a frame, far more than the tolerance of Vector3
        // ==, so any step counts.
        return Enemy1.position != new Vector3(3, 0, 7);
    }

    [Fact]
    public void MenuSwitchesPanelsStartsTheLevelAndQuits()
    {
        Program.Start();
        // Find sees only active objects, so a hidden panel reads as false.
        Assert.True(Find("PanelChoice") && !Find("PanelControls"));
        Run("click Menu Controls true");
        Assert.True(Find("PanelControls") && !Find("PanelChoice"));
        Run("click Menu Controls false");
        Assert.True(Find("PanelChoice") && !Find("PanelControls"));
        Assert.Equal("no method Nope on an active object named Menu\n", Run("click Menu Nope"));
        Assert.StartsWith("no method", Run("click Nobody Controls true"));
        Assert.StartsWith("scene LevelUltime", Run("click Menu StartLevel"));
        Program.Start();
        Run("click Menu ExitGame");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void LevelSetUpDressesEveryoneArmsTheEnemiesAndFillsTheSpawnPoints()
    {
        Play();
        foreach (var c in GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.transform).Append(Player))
        {
            // The Sprites child itself has no renderer, so indices 0 to 3 are the body, head, feet
            // and hand.
            var sprites = c.GetChild(0).gameObject.GetComponentsInChildren<SpriteRenderer>();
            Assert.Matches("Body.;Head.", sprites[0].sprite.name + ";" + sprites[1].sprite.name);
            if (c == Player) continue;
            var weapon = c.GetChild(1);
            Assert.False(weapon.GetComponent<SphereCollider>().enabled || weapon.GetChild(0).GetComponent<SpriteRenderer>().enabled);
            // The range [2..^7] strips the two-character prefix and (Clone): 01Pistol(Clone) gives
            // Pistol, so the hand sprite must be EnemyPistol.
            Assert.Equal("Enemy" + weapon.name[2..^7], sprites[3].sprite.name);
            var spawner = weapon.GetChild(1).position;
            // The spawner must sit 1.2 units straight ahead, to three decimals and within one
            // degree.
            Assert.Equal(1.2f, Vector3.Distance(spawner, c.position), 3);
            Assert.Equal(0, Vector3.Angle(spawner - c.position, c.forward), 1);
        }
        foreach (var point in GameObject.FindGameObjectsWithTag("SpawnWeapon"))
            Assert.Contains(GameObject.FindGameObjectsWithTag("Weapon"), w => w.transform.position == point.transform.position);
        Assert.True(Find("HUD") && !Find("ConfLevel"));
    }

    [Fact]
    public void KeysMoveThePlayerThatFacesAwayFromTheMouseAndEscapeOpensTheMenu()
    {
        Play();
        // With the camera above the player, x = 700 maps to 300 / 60 = 5 units east, so facing
        // away gives a yaw near 270; Z and D move the player equally along both axes.
        Run("20 Z D mouse 700 300");
        Assert.True(Player.position.x > 0.5f && Player.eulerAngles.y > 260);
        Assert.Equal(Player.position.x, Player.position.z, 3);
        Run("20 LeftArrow");
        Assert.True(Player.position.x < Player.position.z);
        Assert.StartsWith("scene Menu", Run("1 Escape"));
    }

    [Fact]
    public void CameraFollowsThePlayerAtHeightTen()
    {
        Play();
        Run("30 S");
        Run("60");
        // Sixty idle frames let the player come to a stop before the camera's exact height is
        // checked.
        Assert.True(Player.position.z < -1 && Find("Main Camera").transform.position == Player.position + new Vector3(0, 10, 0));
    }

    [Fact]
    public void EPicksUpTheWeaponUnderfootAndTheRightButtonThrowsItTowardTheMouse()
    {
        Play();
        var weapon = Take(false);
        Assert.Contains("sounds: WeaponTake", output);
        Assert.True(weapon.transform.parent == Player && !weapon.GetComponent<SphereCollider>().enabled);
        Assert.Equal("PlayerPistol", Player.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sprite.name);
        // A second weapon is not picked up while one is already held.
        Assert.False(Take(true).transform.parent);
        var stuff = Player.GetComponent<StuffPlayer>();
        // Mouse1, with the pointer 5 units east, throws the held pistol that way.
        Run("1 Mouse1 mouse 700 300");
        Assert.True(stuff.IsThrowWeapon() && !weapon.transform.parent && !stuff.Weapon);
        Run("55");
        Assert.True(!stuff.IsThrowWeapon() && weapon.transform.position.x > Player.position.x + 1);
    }

    [Fact]
    public void ButtonZeroShootsTowardTheMouseOncePerDelayWhileThereIsAmmoAndAMeleeHitLastsAFifthOfASecond()
    {
        Play();
        var gun = Take(false);
        Run("1 Mouse0 mouse 700 300");
        // AudioSource.Play records its object's name, and the weapon on the floor is a clone.
        Assert.Contains("sounds: 01Pistol(Clone)", output);
        Assert.True(gun.IsTryToShoot() && gun.Armor == 11 && Bullets(1) == 1);
        var bullet = Find("Bullet(Clone)").transform;
        float x = bullet.position.x;
        // Five frames, 0.1 s, fall within the 0.3 s delay, so there is no second shot and 11
        // rounds are left.
        Run("5 Mouse0");
        Assert.True(bullet.position.x > x + 0.5f && gun.Armor == 11);
        gun.Armor = 0;
        Run("50 Mouse0");
        Assert.Equal(1, Bullets(1));
        Run("60");
        Assert.False(gun.IsTryToShoot());
        // The pistol's bullet is removed so that the count below sees only the knife.
        Object.Destroy(bullet.gameObject);
        Run("1 Mouse1");
        Take(true);
        Run("1 Mouse0");
        Assert.Equal(1, Bullets(1));
        // Twelve frames, 0.24 s, outlast the fifth of a second that a melee hit lasts.
        Run("12");
        Assert.Equal(0, Bullets(1));
    }

    [Fact]
    public void TheHudShowsTheWeaponInHandAndItsAmmo()
    {
        Play();
        // The report escapes the newline, hence the doubled backslash.
        Assert.Contains("text=\"No Weapon\\n-\"", output);
        Take(false);
        Assert.Contains("text=\"01Pistol(Clone)\\n12\"", output);
        Run("2 Mouse0");
        Assert.Contains("text=\"01Pistol(Clone)\\n11\"", output);
    }

    [Fact]
    public void AnEnemyPatrolsAndWhenItSeesThePlayerTurnsToChaseAndFire()
    {
        Play();
        var enemy = Find("Enemy2").transform; // from (-6, 4) to (-6, 10) and back
        Run("60");
        // Sixty frames at 0.07 units each move it 4.2 units north of z = 4, past 7, and it faces
        // north with a yaw near 0.
        Assert.True(enemy.position.z > 7 && enemy.eulerAngles.y < 1);
        Run("60");
        Assert.Equal(180, enemy.eulerAngles.y, 1);
        Run("20");
        Assert.True(enemy.position.z < 6 && enemy.eulerAngles.y < 1);
        // Three units in front of Enemy1 and within its sight, so it fires once and steps toward
        // the player.
        Place(3.5f, 4);
        Run("1");
        Assert.True(Bullets(2) == 1 && Enemy1.position.z < 7);
    }

    [Fact]
    public void AnEnemySeesAheadWithinFiveBehindWithinTwoAndAHalfAndHearsShotsAndThrowsWithinFive()
    {
        // In front, √(1² + 4.8²) ≈ 4.90 is seen and √(1² + 5.2²) ≈ 5.30 is not; behind, 2.45 and
        // 2.65 fall on either side of 2.5.
        Assert.True(Detects(1, -4.8f));
        Assert.False(Detects(1, -5.2f));
        Assert.True(Detects(0.5f, 2.4f));
        Assert.False(Detects(0.5f, 2.6f));
        // The pointer at y = 100 lies 200 / 60 ≈ 3.3 units south, away from Enemy1; a shot is
        // heard at a distance of 4.53 but not at 5.52, and a throw is heard at 4.53.
        Assert.True(Detects(0.5f, 4.5f, "1 Mouse0 mouse 400 100"));
        Assert.False(Detects(0.5f, 5.5f, "1 Mouse0 mouse 400 100"));
        Assert.True(Detects(0.5f, 4.5f, "1 Mouse1 mouse 400 100"));
    }

    [Fact]
    public void AnEnemyFiresOnlyWithinEightyDegreesOfWhereItFaces()
    {
        Play();
        // 1.92 rad is about 110° from north, which puts the player 70° from the south that Enemy1
        // faces.
        Place(3 + 2 * Mathf.Sin(1.92f), 7 + 2 * Mathf.Cos(1.92f)); // 70 degrees off
        Assert.Equal(1, Bullets(2));
        Play();
        Place(3 + 2 * Mathf.Sin(1.40f), 7 + 2 * Mathf.Cos(1.40f)); // 100 degrees off
        Assert.Equal(0, Bullets(2));
    }

    [Fact]
    public void ThePlayersBulletKillsAnEnemyAndAnEnemysBulletKillsThePlayerAndIsGone()
    {
        Play();
        Take(false);
        Place(3, 1.5f);
        // From 5.5 units south of Enemy1, the pointer at y = 500 lies 3.3 units north, toward the
        // enemy.
        Run("1 Mouse0 mouse 400 500");
        Assert.Matches("sounds: .*Hit.*Death", Run("30"));
        Assert.True(!Find("Enemy1") && Bullets(1) == 0);
        var enemy = Find("Enemy2").transform.position;
        // Two units south of Enemy2 and a little east, where it sees the player and shoots.
        Place(enemy.x + 0.3f, enemy.z - 2);
        Run("10");
        Assert.True(!Player && Bullets(2) == 0);
    }

    [Fact]
    public void TheLevelEndsInVictoryOrGameOverThenGoesBackToTheMenuOrRestarts()
    {
        Play();
        // Two units in front of Enemy1 and unarmed, so its bullet kills the player.
        Place(3, 5);
        Run("10");
        var camera = Find("Main Camera").transform.position;
        Assert.True(!Player && Find("GameOver") && !Find("Victory"));
        Run("10");
        // Once the player is gone, the camera stays where it was.
        Assert.True(Find("Main Camera").transform.position == camera);
        Run("click Canvas Restart");
        // Restart rebuilds the level and arms Enemy1 again, with a weapon as child 1.
        Assert.True(Player && !Find("GameOver") && !Find("ConfLevel") && Enemy1.GetChild(1).GetComponent<Weapon>());
        foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        // Two frames after every enemy is destroyed, the Victory panel shows.
        Run("2");
        Assert.True(Find("Victory") && !Find("GameOver"));
        Assert.StartsWith("scene Menu", Run("click Canvas BackMenu"));
    }
}
