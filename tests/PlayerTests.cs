/*
 * Tests for player movement, jumping, input blocking, the K punch, pausing, firing, death,
 * hazards, the saved secret, footsteps and the older controller. Most build a PlayerRig, set input
 * through Input's axis, button and key calls, step time, and check positions, velocities and
 * flags. Peak samples the height once per frame while pressing Jump at chosen moments.
 */
using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using static IntroOutsideScene;

public class PlayerTests
{
    static float Y(PlayerRig r) => r.transform.position.y;

    // The highest the player gets within the time, pressing Jump at the times given.
    static float Peak(PlayerRig r, float seconds, params float[] jumps)
    {
        float peak = Y(r), start = Time.time;
        while (Time.time - start < seconds)
        {
            // A press fires when the elapsed time is within 0.01 s of a listed moment, before the
            // frame that should see it.
            if (jumps.Any(t => Math.Abs(Time.time - start - t) < 0.01f))
            {
                Input.PressButton("Jump");
            }
            Engine.Frame();
            peak = Math.Max(peak, Y(r));
        }
        return peak;
    }

    [Fact]
    public void HorizontalWalksAtMaxSpeedFlipsTheSpriteAndTheDustWhichPlaysOnTheGroundOnly()
    {
        PlayerRig r = PlayerRig.Build();
        // The dust starts turned 30 degrees about y, so a turn to the left shows as a negative y
        // in its rotation.
        r.dust.transform.rotation = Quaternion.Euler(0, 30, 0);
        Assert.InRange(Y(r), 0, 0.02f);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1);
        // Covering about 7 units in 1 s from a standstill means walking at about 7 units per
        // second.
        Assert.InRange(r.transform.position.x, 6.8f, 7.1f);
        Assert.True(r.dust.isPlaying);
        Assert.True(r.movement.GetComponent<Animator>().GetBool("IsWalking"));

        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        Assert.True(r.movement.GetComponent<SpriteRenderer>().flipX);
        Assert.False(r.movement.isFacingRight);
        Assert.True(r.dust.transform.rotation.y < 0);

        Input.PressButton("Jump");
        Engine.Run(0.1f);
        Assert.True(r.dust.isStopped);
    }

    [Fact]
    public void JumpTakesOffOnTheGroundInTheCoyoteWindowOrWithAnAirJump()
    {
        PlayerRig r = PlayerRig.Build();
        // Presses at 0 and 0.4 s: without an air jump the second press adds nothing, so this is
        // one full jump, about 2.5 high.
        float full = Peak(r, 1.5f, 0, 0.4f);
        Assert.InRange(full, 2.3f, 2.7f);
        Assert.InRange(Y(r), 0, 0.02f);

        // Releasing Jump after 0.1 s must cut the peak by more than 0.5.
        Input.PressButton("Jump");
        Engine.Run(0.1f);
        Input.ReleaseButton("Jump");
        Assert.True(Peak(r, 1.5f) < full - 0.5f);

        r.stats.canAirJump = true;
        // With the air jump, three presses reach 3.8 to 4.6, higher than a single jump.
        Assert.InRange(Peak(r, 2, 0, 0.4f, 0.8f), 3.8f, 4.6f);

        r.stats.canAirJump = false;
        // Walking right until past x 20.55 takes the player off the ground; a jump 0.06 s later
        // must still take off.
        r.transform.position = new Vector3(19, 0, 0);
        Input.SetAxis("Horizontal", 1);
        Engine.RunUntil(() => r.transform.position.x > 20.55f, 1);
        Engine.Run(0.06f);
        Assert.True(Peak(r, 0.5f, 0) > 1);

        r.transform.position = new Vector3(19, 0, 0);
        // A press 0.3 s after leaving the ground must give no rise above the current falling
        // height.
        Engine.RunUntil(() => !r.movement.isGrounded, 1);
        Engine.Run(0.3f);
        float falling = Y(r);
        Assert.True(Peak(r, 0.3f, 0) <= falling);
    }

    [Fact]
    public void InputMovesNothingWhileDeadInTheMenuOrFrozenButTheExtraForceDoes()
    {
        PlayerRig r = PlayerRig.Build();
        Input.SetAxis("Horizontal", 1);
        // Each blocker is set in turn, checked for no walking or jumping over half a second, then
        // cleared.
        foreach (Action<bool> hold in new Action<bool>[] { v => r.stats.isDead = v, v => r.gameManager.menuOpen = v, v => r.gameManager.freezePlayer = v })
        {
            hold(true);
            float x = r.transform.position.x;
            Input.PressButton("Jump");
            Engine.Run(0.5f);
            Assert.Equal(x, r.transform.position.x, 3);
            Assert.InRange(Y(r), 0, 0.02f);
            hold(false);
        }

        Input.SetAxis("Horizontal", 0);
        // An extra force of 2 still moves a frozen player about 2 units in 1 s.
        r.movement.SetExtraForce(new Vector2(2, 0));
        r.gameManager.freezePlayer = true;
        Engine.Run(1);
        Assert.InRange(r.transform.position.x, 1.9f, 2.1f);
    }

    [Fact]
    public void KPunchesThePlayerUpOnce()
    {
        PlayerRig r = PlayerRig.Build();
        Input.PressKey(KeyCode.K);
        // One K press lifts the player to about 5, and punchPlayer is clear afterwards.
        Assert.InRange(Peak(r, 2.5f), 4.8f, 5.3f);
        Assert.False(r.movement.punchPlayer);
    }

    [Fact]
    public void EscapePausesInputFiringAndTheDust()
    {
        PlayerRig r = PlayerRig.Build();
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.2f);
        // Escape opens the menu and pauses the dust; walking and Fire1 do nothing until a second
        // Escape.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(r.gameManager.menuOpen);
        Assert.True(r.dust.isPaused);
        float x = r.transform.position.x;
        Input.PressButton("Fire1");
        Engine.Run(0.5f);
        Assert.Equal(x, r.transform.position.x, 3);
        Assert.Null(GameObject.Find("Laser(Clone)"));

        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.2f);
        Assert.False(r.gameManager.menuOpen);
        Assert.True(r.dust.isPlaying);
    }

    [Fact]
    public void Fire1ShootsALaserTheWayThePlayerFacesThenReloads()
    {
        PlayerRig r = PlayerRig.Build();
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        Input.SetAxis("Horizontal", 0);
        Input.PressButton("Fire1");
        Engine.Run(0.04f);
        GameObject laser = GameObject.Find("Laser(Clone)");
        // Facing left gives a velocity of -15 and a mirrored scale, and the laser records the
        // player as its parent.
        Assert.Equal(-15, laser.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, laser.transform.lossyScale.x);
        Assert.Same(r.controller.gameObject, laser.GetComponent<Laser_Controller>().parentObject);

        // Fire1 goes at 0, 0.24 and 0.68 s. The second press falls within the 0.5 s reload, so one
        // laser exists; the third adds a second.
        Engine.Run(0.2f);
        Input.PressButton("Fire1");
        Engine.Run(0.04f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Laser(Clone)");
        Engine.Run(0.4f);
        Input.PressButton("Fire1");
        Engine.Run(0.04f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == "Laser(Clone)"));
    }

    [Fact]
    public void DeathCountsOnceStopsInputAndRespawnsAtTheStart()
    {
        PlayerRig r = PlayerRig.Build();
        // Health 3 minus 3 kills the player; the extra -1 must not count a second death.
        r.stats.Updatehealth(-3);
        r.stats.Updatehealth(-1);
        Assert.True(r.stats.isDead);
        Assert.Equal(1, r.hud.numberOfDeaths);
        Assert.Equal("1", r.hud.deathText.text);
        SteamUserStats.GetAchievement("First_Death", out bool unlocked);
        Assert.True(unlocked);
        Assert.Equal("Death", r.controller.GetComponent<AudioSource>().clip.name);
        Assert.True(r.controller.GetComponent<Animator>().GetBool("IsDead"));

        // The respawn time is 1 s: the player is still dead at 0.9 s and alive at (0,1) by 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal(0, r.transform.position.x, 2);
        Engine.Run(0.2f);
        Assert.False(r.stats.isDead);
        Assert.Equal(0, r.transform.position.x, 2);
        Assert.InRange(Y(r), 0.9f, 1.01f);
        Assert.False(r.controller.GetComponent<Animator>().GetBool("IsDead"));
    }

    [Fact]
    public void SpikesAndTheBossKillOnceAndRespawnIsAtTheCheckpoint()
    {
        PlayerRig r = PlayerRig.Build(more: () =>
        {
            // The spikes at x 3 kill the walking player between x 2 and 2.6. With respawnAtStart
            // off, the respawn is at checkpoint 10 plus 1, so x 11.
            Box(Make("Spikes", 3, 0), 1, 1, true).gameObject.AddComponent<WallSpikes>();
            Box(Make("Boss", -3, 0), 1, 1, true).gameObject.AddComponent<Anubis_Destroy_Character_Controller>();
        });
        r.gameManager.respawnAtStart = false;
        Input.SetAxis("Horizontal", 1);
        Assert.True(Engine.RunUntil(() => r.stats.isDead, 1));
        Assert.InRange(r.transform.position.x, 2, 2.6f);
        Engine.Run(1);
        Assert.Equal(1, r.hud.numberOfDeaths);
        Assert.False(r.stats.isDead);
        Assert.Equal(11, r.transform.position.x, 2);

        // Walking into the boss at x -3 leaves health at 0 and two deaths counted.
        r.transform.position = new Vector3(-2, 0, 0);
        Input.SetAxis("Horizontal", -1);
        Assert.True(Engine.RunUntil(() => r.stats.isDead, 1));
        Assert.Equal(0, r.stats.health);
        Assert.Equal(2, r.hud.numberOfDeaths);
    }

    [Fact]
    public void TowerEscapeLavaRisesKillsAndGoesBackOnRespawn()
    {
        EscapeRoomLavaController lava = null;
        PlayerRig r = PlayerRig.Build("Tower Escape", () =>
        {
            // The lava starts at y -4 and rises at 2 per second. It kills the player near y -1.5
            // and is back near -4 after the respawn.
            lava = Box(Make("Lava square", 5, -4), 20, 2, true).gameObject.AddComponent<EscapeRoomLavaController>();
            lava.riseSpeed = 2;
        });
        Assert.True(Engine.RunUntil(() => r.stats.isDead, 2));
        Assert.InRange(lava.transform.position.y, -1.6f, -1.4f);
        Assert.True(Engine.RunUntil(() => !r.stats.isDead, 1.1f));
        Assert.InRange(lava.transform.position.y, -4, -3.9f);
    }

    [Fact]
    public void TheSavedSecretGivesTheAirJump()
    {
        Assert.False(PlayerRig.Build().stats.canAirJump);

        // A fresh scene supplies the data folder where the save is written, and the next build
        // sets it again so the rig reads that save.
        TestScene.New("Level 1", null);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "gameData.json"), "{\"usingSecret\":true}");
        string saves = Application.persistentDataPath;
        PlayerRig r = PlayerRig.Build(more: () => Application.persistentDataPath = saves);
        Assert.True(r.stats.canAirJump);
    }

    [Fact]
    public void FootstepsPlayOnTheGroundOnly()
    {
        PlayerRig r = PlayerRig.Build();
        Player_Footsteps footsteps = r.movement.GetComponent<Player_Footsteps>();
        AudioSource audio = r.movement.GetComponent<AudioSource>();
        footsteps.PlayFootStep();
        Assert.StartsWith("Step", audio.clip.name);
        Assert.True(audio.isPlaying);

        // The clip is cleared before the jump, so a footstep in the air leaves it null.
        audio.clip = null;
        Input.PressButton("Jump");
        Engine.Run(0.1f);
        footsteps.PlayFootStep();
        Assert.Null(audio.clip);
    }

    [Fact]
    public void OlderControllerRunsJumpsTwiceAndFiresWithItsSpeed()
    {
        Player_Controller_Save player = null;
        TestScene.New("Level 1", () =>
        {
            // Ground on layer 8 matches the 1 << 8 mask; zero gravity keeps vertical velocity
            // unchanged, so jump impulses can be read directly.
            Box(Make("Ground", 0, -1), 40, 1, false).gameObject.layer = 8;
            GameObject o = Make("Player", 0, 0);
            o.AddComponent<Rigidbody2D>().gravityScale = 0;
            player = o.AddComponent<Player_Controller_Save>();
            player.groundCheck = Make("Ground Check", 0, -0.5f, o).transform;
            player.whatIsGround = 1 << 8;
            player.jump2Unlocked = true;
            player.laserObject = TestScene.Laser(15);
            player.laserStartingPosition = Make("FirePoint", 0.6f, 0, o).transform;
            player.laserReloadTime = 0.5f;
        });
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", -1);
        Engine.Run(0.1f);
        // Running left gives -10 and a mirrored scale; the laser then flies at -25, not at the 15
        // it was built with.
        Assert.Equal(-10, body.velocity.x);
        Assert.Equal(-1, player.transform.localScale.x);

        Input.PressButton("Fire1");
        Engine.Run(0.04f);
        Assert.Equal(-25, GameObject.Find("Laser(Clone)").GetComponent<Rigidbody2D>().velocity.x);

        Input.PressButton("Jump");
        Engine.Run(0.2f);
        // Two jumps add 14 each to reach 28; a third press adds nothing.
        Assert.Equal(14, body.velocity.y, 2);
        Input.PressButton("Jump");
        Engine.Run(0.2f);
        Assert.Equal(28, body.velocity.y, 2);
        Input.PressButton("Jump");
        Engine.Run(0.2f);
        Assert.Equal(28, body.velocity.y, 2);
    }
}
