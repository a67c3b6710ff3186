/*
 * Build makes a fresh scene, runs Make and then any extra setup inside its build callback, and
 * runs 0.2 s so the player has landed before the test reads it. The fields hold the parts that
 * player tests drive and check.
 */
using System;
using UnityEngine;
using static IntroOutsideScene;

/// <summary>The player as the game builds it, with the GameManager, the HUD and ground to stand on.</summary>
class PlayerRig
{
    public PlayerPlatformerController movement;
    public Player_Controller controller;
    public Player_Stats stats;
    public Game_Manager gameManager;
    public GameStats_Controller hud;
    public ParticleSystem dust;

    public static PlayerRig Build(string scene = "Level 1", Action more = null)
    {
        var rig = new PlayerRig();
        TestScene.New(scene, () =>
        {
            rig.Make();
            more?.Invoke();
        });
        Engine.Run(0.2f);
        return rig;
    }

    public Transform transform => movement.transform;

    void Make()
    {
        gameManager = IntroOutsideScene.Make("GameManager", 0, 0).AddComponent<Game_Manager>();
        // Start (0,0) with offset (0,1) makes a respawn at the start land at (0,1). The checkpoint
        // at x 10 with offset (1,1) lands at x 11.
        gameManager.startLocation = IntroOutsideScene.Make("Start", 0, 0).transform;
        gameManager.startOffset = new Vector2(0, 1);
        gameManager.respawnLocation = IntroOutsideScene.Make("Checkpoint", 10, 0).transform;
        gameManager.respawnOffset = new Vector2(1, 1);
        hud = TestScene.Hud();
        // A ground box 40 units wide, one unit below the player, to walk and jump on.
        Box(IntroOutsideScene.Make("Ground", 0, -1), 40, 1, false);

        GameObject player = IntroOutsideScene.Make("Player", 0, 0);
        player.tag = "Player";
        Body(player);
        Box(player, 1, 1, false);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        IntroOutsideScene.Make("Player Air Push", 0, 0, player).AddComponent<Animator>();
        dust = IntroOutsideScene.Make("Dust", 0, -0.5f, player).AddComponent<ParticleSystem>();
        stats = player.AddComponent<Player_Stats>();
        stats.health = stats.maxHealth = 3;
        stats.respawnTime = 1;
        movement = player.AddComponent<PlayerPlatformerController>();
        movement.particleSystem = dust;
        controller = player.AddComponent<Player_Controller>();
        // Lasers fly at 15 units per second; a shot fired within 0.5 s of the last one is not
        // fired.
        controller.laserObject = TestScene.Laser(15);
        controller.laserStartingPosition = IntroOutsideScene.Make("FirePoint", 0.6f, 0, player).transform;
        controller.laserReloadTime = 0.5f;
        controller.canLaser = true;
        controller.deathSound = Clip("Death", 1);
        player.AddComponent<Player_Footsteps>().footSteps = new[] { Clip("Step 1", 0.2f), Clip("Step 2", 0.2f) };
    }
}
