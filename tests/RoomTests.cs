/*
 * Drives the room scripts (lasers, enemy health, turrets, the two Anubis boss rooms, the shrine,
 * the switch puzzle and sprite flicker) through a simulated engine and checks the state they leave
 * behind. Each case builds a scene with PlayerRig.Build or TestScene.New, using a callback that
 * places objects with Make, Box and Body. It then advances time with Engine.Run, Frame or RunUntil
 * and asserts on positions, health, colliders and active flags. Shoot, BuildRoom3, Puzzle and
 * StepOn hold the setup that several cases share.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static IntroOutsideScene;

public class RoomTests
{
    /// <summary>
    /// Fires one clone of a fresh speed-10 laser template from a point. It writes the velocity
    /// straight onto the Rigidbody2D, so the laser travels exactly as given. hurtTrap is true only
    /// when a target is passed. The clone is returned so callers can check, through Unity's bool
    /// conversion, whether a hit destroyed it.
    /// </summary>
    static GameObject Shoot(GameObject from, Vector2 at, Vector2 velocity, GameObject target = null)
    {
        GameObject laser = Object.Instantiate(TestScene.Laser(10), at, Quaternion.identity);
        Laser_Controller controller = laser.GetComponent<Laser_Controller>();
        controller.parentObject = from;
        controller.hurtTrap = target != null;
        controller.target = target;
        laser.GetComponent<Rigidbody2D>().velocity = velocity;
        return laser;
    }

    /// <summary>
    /// Player shots travel 10 units per second from the origin. The one aimed right reaches the
    /// enemy 4 units away in 0.4 s, inside each 0.5 s run. The one aimed left ends at the wall at x
    /// = -4 without harming its owner.
    /// </summary>
    [Fact]
    public void LasersHurtEnemiesKillThePlayerDestroyTrapsAndStopAtWalls()
    {
        Enemy_Stats enemy = null;
        GameObject trap = null, turret = null;
        PlayerRig r = PlayerRig.Build(more: () =>
        {
            enemy = Box(Make("Enemy", 4, 0), 1, 1, false).gameObject.AddComponent<Enemy_Stats>();
            enemy.gameObject.AddComponent<Enemy_Controller>();
            enemy.maxHealth = 2;
            Box(Make("Wall", -4, 0), 1, 3, false);
            trap = Box(Make("Arrow Trap", 0, 5), 1, 1, true).gameObject;
            turret = Make("Turret", 0, 3);
        });
        GameObject player = r.movement.gameObject;

        // The first hit takes enemy health from 2 to 1 and removes the laser. The second hit
        // brings health to 0 and destroys the enemy object.
        GameObject shot = Shoot(player, Vector2.zero, new Vector2(10, 0));
        Engine.Run(0.5f);
        Assert.False(shot);
        Assert.Equal(1, enemy.currentHealth);
        Shoot(player, Vector2.zero, new Vector2(10, 0));
        Engine.Run(0.5f);
        Assert.False(enemy);
        shot = Shoot(player, Vector2.zero, new Vector2(-10, 0));
        Engine.Run(0.5f);
        Assert.False(shot);
        Assert.False(r.stats.isDead);

        // A turret shot aimed up at the trap covers the 2 units to y = 5 in 0.2 s and removes both
        // the trap and itself. The shot aimed down covers the 3 units to the player in 0.3 s and
        // leaves the player dead outright.
        shot = Shoot(turret, new Vector2(0, 3), new Vector2(0, 10), trap);
        Engine.Run(0.3f);
        Assert.False(trap);
        Assert.False(shot);
        Shoot(turret, new Vector2(0, 3), new Vector2(0, -10));
        Engine.Run(0.3f);
        Assert.True(r.stats.isDead);
    }

    /// <summary>
    /// Health is clamped to the range 0 to maxHealth in both stats classes, but only Enemy_Stats
    /// destroys its object at zero.
    /// </summary>
    [Fact]
    public void EnemyHealthStaysInRangeAndOnlyEnemyStatsDieAtZero()
    {
        Enemy_Stats enemy = null;
        Stats_Controller stats = null;
        TestScene.New("Level 1", () =>
        {
            enemy = Make("Enemy", 0, 0).AddComponent<Enemy_Stats>();
            enemy.gameObject.AddComponent<Enemy_Controller>();
            enemy.maxHealth = 3;
            enemy.currentHealth = 1;
            stats = Make("Crate", 0, 0).AddComponent<Stats_Controller>();
            stats.maxHealth = 3;
        });
        // The currentHealth of 1 set in the build callback has been replaced by maxHealth 3 once
        // the scene starts. UpdateHealth then clamps: 3 + 5 stays at 3, and 3 - 5 stops at 0.
        Assert.Equal(3, enemy.currentHealth);
        enemy.UpdateHealth(5);
        Assert.Equal(3, enemy.currentHealth);
        enemy.UpdateHealth(-5);
        Assert.Equal(0, enemy.currentHealth);

        stats.updateHealth(5);
        Assert.Equal(3, stats.currentHealth);
        stats.updateHealth(-9);
        Assert.Equal(0, stats.currentHealth);
        // The destruction happens on the following frame, which is why the asserts come after
        // Engine.Frame. The crate, at 0 health, still exists.
        Engine.Frame();
        Assert.False(enemy);
        Assert.True(stats);
    }

    /// <summary>
    /// The 10 by 8 box around the turret at (8, 3) covers x from 3 to 13. The turret fires when the
    /// player is inside that range and stops when the player is outside it.
    /// </summary>
    [Fact]
    public void TurretFiresAtOnceThenEveryReloadTowardThePlayerUntilItLeaves()
    {
        PlayerRig r = PlayerRig.Build(more: () =>
        {
            GameObject enemy = Make("Enemy", 8, 3);
            Enemy_Laser_Controller turret = Box(Make("Turret", 8, 3, enemy), 10, 8, true).gameObject.AddComponent<Enemy_Laser_Controller>();
            turret.laserObject = TestScene.Laser(5);
            turret.reloadTime = 1;
        });
        r.transform.position = new Vector3(5, 0, 0);
        // The first laser appears within 0.1 s, moving left at the template speed of 5. With
        // reloadTime 1 there is still only one laser at 1.0 s, and a second one by 1.1 s.
        Engine.Run(0.1f);
        Assert.Equal(1, TestScene.Lasers());
        Assert.Equal(-5, GameObject.Find("Laser(Clone)").GetComponent<Rigidbody2D>().velocity.x);
        Engine.Run(0.9f);
        Assert.Equal(1, TestScene.Lasers());
        Engine.Run(0.1f);
        Assert.Equal(2, TestScene.Lasers());

        // x = 12 is still inside the box but to the right of the turret, so the third laser moves
        // at +5. At x = 20 the player is outside and the count stays at 3.
        r.transform.position = new Vector3(12, 0, 0);
        Engine.Run(1);
        Assert.Equal(3, TestScene.Lasers());
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Laser(Clone)" && o.GetComponent<Rigidbody2D>().velocity.x == 5);
        r.transform.position = new Vector3(20, 0, 0);
        Engine.Run(2);
        Assert.Equal(3, TestScene.Lasers());
    }

    /// <summary>
    /// The boss starts at (5, 4). With xMin -2 and xMax 2, its patrol should reach about x = 3 and
    /// x = 7 while it bobs vertically as 4 + sin(fixedTime).
    /// </summary>
    [Fact]
    public void RoomOneBossBobsPatrolsAimsAndFiresWhileTheTriggersAllow()
    {
        Anubis_Laser_Controller lasers = null;
        Transform flipped = null;
        PlayerRig r = PlayerRig.Build(more: () =>
        {
            GameObject boss = Make("Anubis", 5, 4);
            Make("Sprite", 5, 4, boss).AddComponent<SpriteRenderer>().gameObject.AddComponent<Animator>();
            boss.AddComponent<AudioSource>();
            lasers = boss.AddComponent<Anubis_Laser_Controller>();
            // shootingInterval 0.5 is the firing cadence. The expected six BossAttack animator
            // triggers over the 150 frames follow from it.
            lasers.laserObject = TestScene.Laser(10);
            lasers.laserSpeed = 0.01f;
            lasers.playerTransform = GameObject.Find("Player").transform;
            lasers.shootingPosition = Make("Shoot", 4, 4, boss).transform;
            lasers.shootingInterval = 0.5f;
            Anubis_Sprite_Controller sprite = boss.AddComponent<Anubis_Sprite_Controller>();
            sprite.shootingPositionTransform = lasers.shootingPosition;
            // The flipped shooting point sits to the right of the boss at x = 6. The unflipped one
            // sits to the left at x = 4.
            sprite.shootingPositionFlippedTransform = flipped = Make("Shoot Flipped", 6, 4, boss).transform;
            Anubis_Controller_Room_1 mover = boss.AddComponent<Anubis_Controller_Room_1>();
            mover.xSpeed = 0.1f;
            mover.xMin = -2;
            mover.xMax = 2;
            // Both trigger boxes drive the same laser controller. Only "Lasers On" has
            // setCanLaserTo set to true, so entering "Lasers Off" at x = 15 applies the default
            // value and stops the firing.
            Box(Make("Lasers On", 0, 0), 2, 2, true).gameObject.AddComponent<Boss_Trigger_Room_1>().anubis_Laser_Controller = lasers;
            Box(Make("Lasers Off", 15, 0), 2, 2, true).gameObject.AddComponent<Boss_Trigger_Room_1>().anubis_Laser_Controller = lasers;
            GameObject.Find("Lasers On").GetComponent<Boss_Trigger_Room_1>().setCanLaserTo = true;
        });
        Transform boss = lasers.transform;
        Animator animator = boss.GetComponentInChildren<Animator>();
        Assert.True(lasers.canLaser);
        float minX = 5, maxX = 5;
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            minX = Mathf.Min(minX, boss.position.x);
            maxX = Mathf.Max(maxX, boss.position.x);
            // The vertical position is checked every frame to three decimals, so any drift from
            // the sine bob fails at once.
            Assert.Equal(4 + Mathf.Sin(Time.fixedTime), boss.position.y, 3);
        }
        Assert.InRange(minX, 2.85f, 3.05f);
        Assert.InRange(maxX, 6.95f, 7.15f);
        Assert.Equal(6, animator.triggers.Count(t => t == "BossAttack"));
        // The boss rotates so that its up vector points at the player, compared here to two
        // decimals.
        Vector3 toPlayer = (r.transform.position - boss.position).normalized;
        Assert.Equal(toPlayer.x, boss.up.x, 2);
        Assert.Equal(toPlayer.y, boss.up.y, 2);

        // Entering the off trigger clears canLaser. Because the player is now to the right, the
        // sprite flips and the controller switches to the flipped shooting point. The trigger
        // count stays at 6 for the next second.
        r.transform.position = new Vector3(15, 0, 0);
        Engine.Run(0.1f);
        Assert.False(lasers.canLaser);
        Assert.True(boss.GetComponentInChildren<SpriteRenderer>().flipX);
        Assert.Same(flipped, lasers.shootingPosition);
        Engine.Run(1);
        Assert.Equal(6, animator.triggers.Count(t => t == "BossAttack"));
    }

    /// <summary>
    /// Holds the references that the room-three cases inspect after BuildRoom3 returns.
    /// </summary>
    class Room3
    {
        public PlayerRig rig;
        public Anubis_Controller_Room_3 boss;
        public ArrowTrapSwitch_Controller trapSwitch;
        public CameraBounds_Controller bounds;
        public GameObject door;
    }

    /// <summary>
    /// Builds the room-three fight. The boss starts at (0, 3) and is confined between the Top Left
    /// and Bottom Right markers (x from -2 to 2, y from 1 to 4). The player is placed at x = -8,
    /// outside the 3 by 3 switch bounds around x = 6.
    /// </summary>
    static Room3 BuildRoom3()
    {
        var room = new Room3();
        room.rig = PlayerRig.Build(more: () =>
        {
            room.door = Make("Door", 0, 0);
            room.door.AddComponent<PuzzleDoorController>();
            room.bounds = TestScene.CameraBounds();
            GameObject o = Make("Anubis", 0, 3);
            Body(o);
            Make("Sprite", 0, 3, o).AddComponent<SpriteRenderer>().gameObject.AddComponent<Animator>();
            o.AddComponent<AudioSource>();
            Anubis_Laser_Controller lasers = o.AddComponent<Anubis_Laser_Controller>();
            lasers.laserObject = TestScene.Laser(10);
            lasers.playerTransform = GameObject.Find("Player").transform;
            lasers.shootingPosition = o.transform;
            lasers.shootingInterval = 20;
            Anubis_Sprite_Controller sprite = o.AddComponent<Anubis_Sprite_Controller>();
            sprite.shootingPositionTransform = sprite.shootingPositionFlippedTransform = o.transform;
            room.boss = o.AddComponent<Anubis_Controller_Room_3>();
            // The living and death colliders sit on the same object. Only the living one starts
            // enabled, and the boss's death is expected to swap them.
            room.boss.livingCollider = Box(o, 1, 2, false);
            room.boss.deathCollider = Box(o, 2, 1, false);
            room.boss.deathCollider.enabled = false;
            room.boss.playersTransform = lasers.playerTransform;
            room.boss.topLeftBound = Make("Top Left", -2, 4).transform;
            room.boss.bottomRightBound = Make("Bottom Right", 2, 1).transform;
            room.boss.moveSpeed = 2;
            room.boss.flashRedTime = 0.2f;
            room.boss.flashDamageColor = Color.red;
            room.boss.hurtClip = Clip("Hurt", 1);
            room.boss.bossAudioSource = o.GetComponent<AudioSource>();
            room.boss.puzzleDoorController = room.door.GetComponent<PuzzleDoorController>();
            room.boss.cameraBounds_Controller = room.bounds;
            room.trapSwitch = Box(Make("Arrow Trap Switch", 6, 0), 1, 1, true).gameObject.AddComponent<ArrowTrapSwitch_Controller>();
            room.trapSwitch.arrowTrap = Box(Make("Arrow Trap", 6, 5), 1, 1, true).gameObject;
            room.trapSwitch.anubis_Controller_Room_3 = room.boss;
            Box(Make("Switch Bounds", 6, 0, room.trapSwitch.gameObject), 3, 3, true).gameObject.AddComponent<SwitchBoundsCheck>();
        });
        room.rig.transform.position = new Vector3(-8, 0, 0);
        return room;
    }

    /// <summary>
    /// A hit costs one health point, flashes the sprite red for flashRedTime, plays hurtClip and
    /// raises moveSpeed from 2 to 2.1. The hit comes from standing on the switch.
    /// </summary>
    [Fact]
    public void RoomThreeBossTakesAHitAVisitAndDestroysTheTrapInAnswer()
    {
        Room3 room = BuildRoom3();
        Anubis_Controller_Room_3 boss = room.boss;
        SpriteRenderer sprite = boss.GetComponentInChildren<SpriteRenderer>();
        // After 2 s the boss has moved down from y = 3 toward the lower bound of 1.
        Engine.Run(2);
        Assert.InRange(boss.transform.position.y, 1, 2.3f);

        room.rig.transform.position = new Vector3(6, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(6, boss.health);
        Assert.True(room.trapSwitch.playerInSwitch);
        Assert.Equal(Color.red, sprite.color);
        Assert.Equal("Hurt", boss.bossAudioSource.lastOneShot.name);
        Assert.Equal(2.1f, boss.moveSpeed, 3);
        // A second hit straight after the first, with the trap as source, leaves health at 6.
        boss.TakeDamage(1, room.trapSwitch.arrowTrap);
        Assert.Equal(6, boss.health);
        // After 0.2 s, the flashRedTime, the color is back to white. Within 2 more seconds the
        // boss has destroyed the arrow trap.
        Engine.Run(0.2f);
        Assert.Equal(Color.white, sprite.color);
        Assert.True(Engine.RunUntil(() => !room.trapSwitch.arrowTrap, 2));

        // Leaving clears playerInSwitch. Returning after the trap is gone does no more damage, and
        // health stays at 6.
        room.rig.transform.position = new Vector3(-8, 0, 0);
        Engine.Run(0.1f);
        Assert.False(room.trapSwitch.playerInSwitch);
        Engine.Run(1);
        room.rig.transform.position = new Vector3(6, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal(6, boss.health);
    }

    /// <summary>
    /// Seven hits in all. The first six each give one volley, and the seventh kills the boss.
    /// </summary>
    [Fact]
    public void RoomThreeBossChangesVolleysAsItWeakensAndDiesOpeningTheRoom()
    {
        Room3 room = BuildRoom3();
        Anubis_Controller_Room_3 boss = room.boss;
        GameObject target = Make("Target", -10, 10);
        // Each volley hits the boss from a distant target and waits up to 1 s for lasers. It
        // counts them, destroys them so they are not counted again, and then waits 1.1 s before
        // the next volley.
        int Volley()
        {
            boss.TakeDamage(1, target);
            Engine.RunUntil(() => TestScene.Lasers() > 0, 1);
            int count = TestScene.Lasers();
            foreach (GameObject laser in GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "Laser(Clone)"))
            {
                Object.Destroy(laser);
            }
            Engine.Run(1.1f);
            return count;
        }
        // Select is lazy, so Assert.Equal runs the six volleys in order while it enumerates. The
        // expected sizes grow as health falls: one laser, then three, then ninety, each for two
        // hits.
        Assert.Equal(new[] { 1, 1, 3, 3, 90, 90 }, Enumerable.Range(0, 6).Select(i => Volley()));

        // The killing hit stops the firing and makes the boss fall more than 1 unit in a second.
        // It also swaps the colliders, points the confiner at bound 1 and enables it, deactivates
        // the door and unlocks the Defeat_Anubis achievement.
        boss.TakeDamage(1, target);
        Engine.Run(0.1f);
        float y = boss.transform.position.y;
        Engine.Run(1);
        Assert.Equal(0, TestScene.Lasers());
        Assert.True(boss.transform.position.y < y - 1);
        Assert.False(boss.livingCollider.enabled);
        Assert.True(boss.deathCollider.enabled);
        Assert.Same(room.bounds.CameraBoundList[1], room.bounds.cinemachineConfiner.m_BoundingShape2D);
        Assert.True(room.bounds.CameraBoundList[1].enabled);
        Assert.False(room.door.activeSelf);
        SteamUserStats.GetAchievement("Defeat_Anubis", out bool unlocked);
        Assert.True(unlocked);
    }

    /// <summary>
    /// AnbuisDeathTrigger moves the camera from bound 0 to bound 1 and deactivates the puzzle door.
    /// </summary>
    [Fact]
    public void DeathTriggerFreesTheCameraAndOpensTheDoor()
    {
        Anubis_Death_Trigger_Room_3 trigger = null;
        TestScene.New("Level 1", () =>
        {
            trigger = Make("Death Trigger", 0, 0).AddComponent<Anubis_Death_Trigger_Room_3>();
            trigger.cameraBounds_Controller = TestScene.CameraBounds();
            trigger.puzzleDoorController = Make("Door", 0, 0).AddComponent<PuzzleDoorController>();
        });
        trigger.AnbuisDeathTrigger();
        Assert.True(trigger.cameraBounds_Controller.CameraBoundList[1].enabled);
        Assert.False(trigger.cameraBounds_Controller.CameraBoundList[0].enabled);
        Assert.False(trigger.puzzleDoorController.gameObject.activeSelf);
    }

    /// <summary>
    /// Holding the horizontal axis walks the player right from the origin into the gold trigger at
    /// x = 8.
    /// </summary>
    [Fact]
    public void GoldTriggerOpensTheShrineBehindAFadeThatFreezesThePlayer()
    {
        AnubisShrine_Controller shrine = null;
        PlayerRig r = PlayerRig.Build(more: () =>
        {
            Game_Manager manager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
            ScreenFade_Controller fade = Make("Screen Fade", 0, 0).AddComponent<Image>().gameObject.AddComponent<ScreenFade_Controller>();
            fade.alphaChangeValue = 0.1f;
            fade.screenShowTime = 0.05f;
            manager.screenFade_Controller = fade;
            shrine = Make("Anubis Shrine", 12, 0).AddComponent<AnubisShrine_Controller>();
            shrine.gameManager = manager;
            shrine.screenFade = fade;
            shrine.cameraBounds_Controller = TestScene.CameraBounds();
            shrine.ShrineClosed = Make("Shrine Closed", 12, 0, shrine.gameObject);
            shrine.ShrineOpen = Make("Shrine Open", 12, 0, shrine.gameObject);
            shrine.FiresContainer = Make("Fires", 12, 0, shrine.gameObject);
            shrine.ShrineOpen.SetActive(false);
            shrine.FiresContainer.SetActive(false);
            shrine.myAudioSource1 = shrine.ShrineOpen.AddComponent<AudioSource>();
            shrine.myAudioSource2 = shrine.FiresContainer.AddComponent<AudioSource>();
            Box(Make("Gold", 8, 0), 1, 1, true).gameObject.AddComponent<Gold_Trigger>().anubisShrine_Controller = shrine;
        });
        Image fadeImage = shrine.screenFade.GetComponent<Image>();
        Input.SetAxis("Horizontal", 1);
        // By the time freezePlayer is set, the fade is fully opaque. The shrine has also been
        // swapped from closed to open, the fires are active and both audio sources are playing, so
        // the change happens behind the opaque screen.
        Assert.True(Engine.RunUntil(() => r.gameManager.freezePlayer, 2));
        Assert.Equal(1, fadeImage.color.a);
        Assert.False(shrine.ShrineClosed.activeSelf);
        Assert.True(shrine.ShrineOpen.activeSelf && shrine.FiresContainer.activeSelf);
        Assert.True(shrine.myAudioSource1.isPlaying && shrine.myAudioSource2.isPlaying);
        Assert.True(shrine.cameraBounds_Controller.CameraBoundList[1].enabled);

        // For the 2 s that follow, the player stays in place even though the input is still held.
        // Once the freeze ends and the fade has cleared, the player moves more than 3 units in 0.5
        // s.
        float x = r.transform.position.x;
        Engine.Run(2);
        Assert.Equal(x, r.transform.position.x, 2);
        Assert.True(Engine.RunUntil(() => !r.gameManager.freezePlayer, 2));
        Assert.True(fadeImage.color.a < 0.01f);
        Engine.Run(0.5f);
        Assert.True(r.transform.position.x > x + 3);
    }

    /// <summary>
    /// Builds a three-switch puzzle that must be solved in the order 2, 1, 3, with switch i placed
    /// at x = 3i. rig[0] receives the built rig. The set callback runs inside the build, before the
    /// scene starts, so flags it sets take effect at start.
    /// </summary>
    static SwitchPuzzleController Puzzle(PlayerRig[] rig, System.Action<SwitchPuzzleController> set)
    {
        SwitchPuzzleController puzzle = null;
        rig[0] = PlayerRig.Build(more: () =>
        {
            puzzle = Make("Puzzle", 0, 0).AddComponent<SwitchPuzzleController>();
            puzzle.gameObject.AddComponent<AudioSource>();
            puzzle.successSound = Clip("Success", 1);
            puzzle.failSound = Clip("Fail", 1);
            puzzle.switchOrder = new[] { 2, 1, 3 };
            puzzle.switchController = Enumerable.Range(1, 3).Select(i =>
            {
                SwitchController s = Box(Make("Switch " + i, 3 * i, 0, puzzle.gameObject), 1, 1, true).gameObject.AddComponent<SwitchController>();
                s.gameObject.AddComponent<SpriteRenderer>();
                s.switchNumber = i;
                s.spriteSwitchClicked = new Sprite();
                return s;
            }).ToArray();
            puzzle.puzzleDoorController = Make("Door", 0, 0).AddComponent<PuzzleDoorController>();
            set(puzzle);
        });
        return puzzle;
    }

    /// <summary>
    /// Places the player on switch n at x = 3n and lets 0.1 s pass so the trigger is handled.
    /// </summary>
    static void StepOn(PlayerRig r, int switchNumber)
    {
        r.transform.position = new Vector3(3 * switchNumber, 0, 0);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Stepping on 2, the first switch in the order, plays the success clip and disables that
    /// switch's collider. Stepping on 3 out of turn plays the fail clip at volume 0.3, re-enables
    /// switch 2 and clears its sprite.
    /// </summary>
    [Fact]
    public void SwitchesInOrderOpenTheDoorAndAWrongOneRearmsThem()
    {
        var rig = new PlayerRig[1];
        SwitchPuzzleController puzzle = Puzzle(rig, p => { });
        AudioSource audio = puzzle.GetComponent<AudioSource>();
        SwitchController two = puzzle.switchController[1];
        StepOn(rig[0], 2);
        Assert.Same(puzzle.successSound, audio.clip);
        Assert.False(two.GetComponent<BoxCollider2D>().enabled);
        StepOn(rig[0], 3);
        Assert.Same(puzzle.failSound, audio.clip);
        Assert.Equal(0.3f, audio.volume);
        Assert.True(two.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(two.GetComponent<SpriteRenderer>().sprite);

        // After the reset, 2 then 1 still leaves the door active. The final 3 completes the order
        // and deactivates it.
        foreach (int n in new[] { 2, 1 })
        {
            StepOn(rig[0], n);
        }
        Assert.True(puzzle.puzzleDoorController.gameObject.activeSelf);
        StepOn(rig[0], 3);
        Assert.False(puzzle.puzzleDoorController.gameObject.activeSelf);
    }

    [Fact]
    public void PuzzleCanBeRandomSolvedAtStartOrOnTheFirstSwitch()
    {
        var rig = new PlayerRig[1];
        // A fixed seed makes the shuffle repeatable. The result must still be a permutation of 1
        // to 3, but different from the authored 2, 1, 3.
        Random.InitState(3);
        SwitchPuzzleController puzzle = Puzzle(rig, p => p.randomizePuzzle = true);
        Assert.Equal(new[] { 1, 2, 3 }, puzzle.switchOrder.OrderBy(n => n));
        Assert.NotEqual(new[] { 2, 1, 3 }, puzzle.switchOrder);

        puzzle = Puzzle(rig, p => p.SolveOnStart = true);
        Assert.False(puzzle.puzzleDoorController.gameObject.activeSelf);

        // With solveOnFirstButton set, stepping on 3 opens the door even though 3 is not first in
        // the order.
        puzzle = Puzzle(rig, p => p.solveOnFirstButton = true);
        StepOn(rig[0], 3);
        Assert.False(puzzle.puzzleDoorController.gameObject.activeSelf);
    }

    [Fact]
    public void SpriteFlickersWhileOnAndShowsWhenOff()
    {
        Sprite_Controller flicker = null;
        TestScene.New("Level 1", () =>
        {
            flicker = Make("Sprite", 0, 0).AddComponent<Sprite_Controller>();
            flicker.gameObject.AddComponent<SpriteRenderer>();
        });
        SpriteRenderer sprite = flicker.GetComponent<SpriteRenderer>();
        Engine.Frame();
        flicker.turnOnFlicker();
        // Twenty frames are sampled. Indices 2, 7, 12 and 17, five frames apart, must alternate
        // between hidden and shown. Once turnOffFlicker is called, the sprite must be showing
        // within 0.3 s.
        var seen = Enumerable.Range(0, 20).Select(i => { Engine.Frame(); return sprite.enabled; }).ToArray();
        Assert.Equal(new[] { false, true, false, true }, Enumerable.Range(0, 4).Select(i => seen[i * 5 + 2]));
        flicker.turnOffFlicker();
        Engine.Run(0.3f);
        Assert.True(sprite.enabled);
    }
}
