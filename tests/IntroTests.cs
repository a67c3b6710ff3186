/*
 * Tests for the opening outdoor scene: the jeep's arrival and the menu, the trailer variant, the
 * roadside props, music that outlives scene loads, and the developer note. Most build the setting
 * through IntroOutsideScene, step time, and read velocities, positions, volumes and flags. Scene
 * changes are checked through GetActiveScene after the load has had a frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static IntroOutsideScene;

public class IntroTests
{
    [Fact]
    public void OpeningSceneRunsFromTheJeepsArrivalToIntroInside()
    {
        IntroOutsideScene s = null;
        TestScene.New("Intro Outside", () => s = Build());
        Rigidbody2D jeep = s.jeep.GetComponent<Rigidbody2D>();
        AudioSource music = s.music.GetComponent<AudioSource>();

        // Before Submit the jeep stays put with the player riding, even 5 s after the menu
        // appears, while the music reaches full volume.
        Assert.True(Engine.RunUntil(() => s.mainMenu.mainMenu.activeSelf, 5));
        Assert.True(s.player.followJeep);
        Assert.Equal(Vector2.zero, jeep.velocity);
        Engine.Run(5);
        Assert.Equal(1f, music.volume, 3);
        Assert.Equal(Vector2.zero, jeep.velocity);

        // Submit closes the menu and sends the jeep off at 5 units per second. The prop-spawning
        // flag is on at 0.6 s and off by 0.8 s.
        Input.PressButton("Submit");
        Engine.Frame();
        Assert.False(s.mainMenu.mainMenu.activeSelf);
        Assert.Equal(5f, jeep.velocity.x);
        Engine.Run(0.6f);
        Assert.True(s.props.spawnObjects);
        Engine.Run(0.2f);
        Assert.False(s.props.spawnObjects);

        // At the stop the jeep halts, the music drops and the player walks on to stopPlayer
        // between x 25 and 25.2. One more frame lets the load reach Intro Inside.
        Assert.True(Engine.RunUntil(() => !s.player.followJeep, 10));
        Assert.Equal(Vector2.zero, jeep.velocity);
        Assert.True(music.volume < 1);
        Assert.True(s.player.GetComponent<Animator>().GetBool("IsWalking"));
        Assert.True(Engine.RunUntil(() => s.player.stopPlayer, 5));
        Assert.InRange(s.player.transform.position.x, 25, 25.2f);
        Engine.Frame();
        Assert.Equal("Intro Inside", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TrailerIntroDropsThePlayerAtTheStopAndLoadsIntroInside()
    {
        IntroTrailer_PlayerIntroScript player = null;
        TestScene.New("Intro Outside", () =>
        {
            // Only the setting comes from IntroOutsideScene; the jeep and the player are put
            // together by hand for the trailer scripts.
            new IntroOutsideScene().BuildSetting();
            GameObject jeep = Make("Jeep", 0, 0);
            Body(jeep);
            Box(jeep, 2, 1, true);
            jeep.AddComponent<Animator>();
            jeep.AddComponent<AudioSource>();
            jeep.AddComponent<SpriteRenderer>();
            IntroTrailerSequence sequence = jeep.AddComponent<IntroTrailerSequence>();
            sequence.firstMoveSpeed = 5;
            sequence.firstSlowDownSpeed = 1;
            sequence.exhaustParticles = jeep.AddComponent<ParticleSystem>();
            sequence.dirtParticles = sequence.exhaustParticles;
            sequence.jeepStartSound = Clip("Start", 1);

            GameObject playerObject = Make("Player", 0, 0);
            Body(playerObject);
            Box(playerObject, 1, 1, false);
            sequence.playersSprite = playerObject.AddComponent<SpriteRenderer>();
            playerObject.AddComponent<Animator>();
            playerObject.AddComponent<AudioSource>();
            player = playerObject.AddComponent<IntroTrailer_PlayerIntroScript>();
            player.particleSystem = playerObject.AddComponent<ParticleSystem>();
            player.jeepTransform = jeep.transform;
        });

        // The trailer version drops the player between x 18.5 and 20, then loads Intro Inside.
        Assert.True(Engine.RunUntil(() => !player.followJeep, 10));
        Assert.InRange(player.transform.position.x, 18.5f, 20);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Intro Inside", 10));
    }

    [Fact]
    public void BackgroundPropsSpawnFromTheWholeListMoveAndStop()
    {
        IntroOutsideScene s = null;
        TestScene.New("Intro Outside", () => { s = new IntroOutsideScene(); s.BuildSetting(); });
        // The seed makes the spawn times and picks repeat between runs; each gap between spawns is
        // expected to fall between 1 s and about 2 s.
        Random.InitState(7);
        s.props.minSpawnTime = 1;
        s.props.maxSpawnTime = 3;
        s.props.listOfObjects[1].GetComponent<Background_Moving_Object_Controller>().isMovingLeft = false;
        Engine.Frame();
        // The first frame spawns a Rock at x 15 straight away. It is left out of the list, so the
        // gaps measure only later spawns.
        Transform first = s.props.transform.GetChild(0);
        Assert.Equal("Rock(Clone)", first.name);
        Assert.InRange(first.position.x, 15, 15.1f);

        var spawned = new List<(float time, Transform prop)>();
        while (Time.time < 25)
        {
            Engine.Frame();
            spawned.AddRange(TestScene.Children(s.props.transform).Where(c => c != first && !spawned.Any(p => p.prop == c)).Select(c => (Time.time, c)));
        }
        var gaps = spawned.Skip(1).Select((p, i) => p.time - spawned[i].time);
        Assert.All(gaps, gap => Assert.True(gap > 0.99f && gap < 2.05f));
        Assert.Contains(spawned, p => p.prop && p.prop.name == "Rock(Clone)" && p.prop.GetComponent<Rigidbody2D>().velocity.x == 2);
        Assert.Contains(spawned, p => p.prop && p.prop.name == "Cactus(Clone)" && p.prop.GetComponent<Rigidbody2D>().velocity.x == -2);
        // A null entry counts because Unity's null check is true for destroyed objects, so some
        // spawned prop must be gone by 25 s.
        Assert.Contains(spawned, p => p.prop == null);

        // After StopSpawning, no child appears for 4 s and every remaining prop stands still.
        s.props.StopSpawning();
        int count = s.props.transform.childCount;
        Engine.Run(4);
        Assert.Equal(count, s.props.transform.childCount);
        Assert.All(spawned.Where(p => p.prop), p => Assert.Equal(Vector2.zero, p.prop.GetComponent<Rigidbody2D>().velocity));
    }

    [Fact]
    public void MusicSurvivesSceneLoadsAndHandsOverANewClip()
    {
        AudioClip intro = Clip("Intro", 60), inside = Clip("Inside", 60);
        GameObject MusicObject(AudioClip clip)
        {
            GameObject music = Make("BackgroundMusic", 0, 0);
            music.AddComponent<AudioSource>().clip = clip;
            music.AddComponent<BackgroundMusic_Controller>();
            return music;
        }
        TestScene.New("Intro Outside", () => MusicObject(intro));
        BackgroundMusic_Controller kept = BackgroundMusic_Controller.instance;
        AudioSource source = kept.GetComponent<AudioSource>();
        Engine.Frame();
        Assert.True(source.isPlaying);

        AudioClip next = inside;
        // Each later build adds a music object carrying the Inside clip. The checks expect it to
        // be removed, leaving one untagged object, while the kept source takes its clip and ramps
        // up.
        SceneManager.sceneLoaded += (scene, mode) => MusicObject(next);
        SceneManager.LoadScene("Intro Inside");
        Engine.Run(1);
        Assert.Same(kept, BackgroundMusic_Controller.instance);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"));
        Assert.Same(inside, source.clip);
        // The volume is mid-ramp at 1 s and settles at 0.69 by 4 s; loading Tower leaves both
        // volume and playback unchanged.
        Assert.InRange(source.volume, 0.1f, 0.6f);
        Engine.Run(3);
        Assert.Equal(0.69f, source.volume, 3);

        SceneManager.LoadScene("Tower");
        Engine.Run(1);
        Assert.Equal(0.69f, source.volume, 3);
        Assert.True(source.isPlaying);

        // StartRampDown lowers the volume partway by 0.5 s and stops playback by 2.5 s.
        kept.StartRampDown(0.1f);
        Engine.Run(0.5f);
        Assert.InRange(source.volume, 0.3f, 0.6f);
        Engine.Run(2);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void DeveloperNoteSlidesDownAndUpAndHoldsTheMenu()
    {
        IntroOutsideScene s = null;
        Text arrow = null;
        TestScene.New("Intro Outside", () => { s = Build(); arrow = Make("Arrow", 0, 0).AddComponent<Text>(); });
        Engine.RunUntil(() => s.mainMenu.mainMenu.activeSelf, 5);
        Transform note = s.note.noteContainerTransform;

        // The first toggle hides the arrow. A second toggle 0.2 s later still leaves openMenu set,
        // and while the note rests near y 1.9, Submit keeps the menu open.
        s.note.ToggleDeveloperNote(arrow);
        Assert.Equal(0f, arrow.color.a);
        Engine.Run(0.2f);
        s.note.ToggleDeveloperNote(arrow);
        Assert.True(s.note.openMenu);
        Assert.True(Engine.RunUntil(() => !s.note.noteMoving, 2));
        Assert.InRange(note.position.y, 1.8f, 2);
        Input.PressButton("Submit");
        Engine.Run(0.1f);
        Assert.True(s.mainMenu.mainMenu.activeSelf);

        // Toggling back sets the arrow alpha to 100, slides the note up to about y 10 and
        // re-enables the menu, so Submit then closes it.
        s.note.ToggleDeveloperNote(arrow);
        Assert.Equal(100f, arrow.color.a);
        Assert.True(Engine.RunUntil(() => !s.note.noteMoving, 2));
        Assert.InRange(note.position.y, 10, 10.2f);
        Assert.False(s.note.menuDisabled);
        Input.PressButton("Submit");
        Engine.Frame();
        Assert.False(s.mainMenu.mainMenu.activeSelf);
    }
}
