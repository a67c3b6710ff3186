/*
 * Tests for the HUD, the achievement wrapper, the screen fade, the cameras, the credits and the
 * two ending sequences. Each test builds its scene through TestScene.New, then drives time with
 * Engine.Frame, Run or RunUntil. Results are read from the UI parts' plain fields, such as
 * Text.text and Image.color.a, and achievements from SteamUserStats. LoadScene only takes effect
 * at the end of a frame, so some time must run before a new scene is checked.
 */
using System.IO;
using System.Linq;
using Cinemachine;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static IntroOutsideScene;

public class HudTests
{
    /// <summary>
    /// Returns true only when the lookup succeeds and reports the achievement as unlocked; a failed
    /// lookup counts as locked.
    /// </summary>
    static bool Unlocked(string achievement) => SteamUserStats.GetAchievement(achievement, out bool unlocked) && unlocked;

    [Fact]
    public void HudCountsGoldAndDeathsAndLastsAcrossScenes()
    {
        GameStats_Controller hud = null;
        TestScene.New("Level 1", () => hud = TestScene.Hud());
        Engine.Frame();
        // SetStats takes gold first and deaths second: starting from 2 deaths, AddDeath gives the
        // expected "3".
        hud.SetStats(5, 2);
        hud.AddDeath(true);
        Assert.Equal("3", hud.deathText.text);
        // AddDeath(true) is expected to count the death without unlocking First_Death.
        Assert.False(Unlocked("First_Death"));
        hud.RemoveDeath();
        Assert.Equal("2", hud.deathText.text);

        // Gold trace: AddGold makes 1, the checkpoint saves 1, AddGold makes 2, and the restore
        // brings it back to 1. The restore also takes one death off, so the zeroed death count
        // reads -1.
        hud.SetStats(0, 0);
        hud.AddGold();
        Assert.True(Unlocked("Collect_First_Gold"));
        hud.SaveCheckpointNumberOfGold();
        hud.AddGold();
        hud.ResetNumberOfGoldFromCheckpoint();
        Assert.Equal("1", hud.goldText.text);
        Assert.Equal("-1", hud.deathText.text);
        hud.AddGold();
        // ResetGold goes back to the last finalized count, not to the checkpoint. Here 2 resets to
        // 0; after FinalizeGold at 1, the next reset from 2 lands on 1.
        hud.ResetGold();
        Assert.Equal("0", hud.goldText.text);
        hud.AddGold();
        hud.FinalizeGold();
        hud.AddGold();
        hud.ResetGold();
        Assert.Equal("1", hud.goldText.text);
        // Collect_All_Gold must stay locked at 39 and unlock on the 40th gold.
        while (hud.currentNumberOfGold < 39)
        {
            hud.AddGold();
        }
        Assert.False(Unlocked("Collect_All_Gold"));
        hud.AddGold();
        Assert.True(Unlocked("Collect_All_Gold"));

        // Each scene build makes a fresh HUD, yet the original HUD object must come through the
        // load as the only one tagged HUD and still show 40.
        SceneManager.sceneLoaded += (scene, mode) => TestScene.Hud();
        SceneManager.LoadScene("Level 2");
        Engine.Run(0.1f);
        Assert.Same(hud.gameObject, GameObject.FindGameObjectsWithTag("HUD").Single());
        Assert.Equal("40", hud.goldText.text);
    }

    [Fact]
    public void AchievementsUnlockAndStoreOnceResetLogAndNeedSteam()
    {
        TestScene.New("Level 1", () => TestScene.Hud());
        Steam_Achievements steam = Steam_Achievements.script;
        int stores = SteamUserStats.storeCount;
        steam.UnlockSteamAchievement("First_Death");
        steam.UnlockSteamAchievement("First_Death");
        Assert.True(Unlocked("First_Death"));
        Assert.Equal(stores + 1, SteamUserStats.storeCount);

        // Console output is captured so the two logs can be compared as text; the reset in between
        // should turn First_Death from True to False.
        var log = new StringWriter();
        System.Console.SetOut(log);
        steam.DEBUG_LogAchievements();
        steam.DEBUG_ResetAchievements();
        steam.DEBUG_LogAchievements();
        // Standard output is restored with AutoFlush, so later writes do not land in the capture
        // writer.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        // Carriage returns are dropped so the expected text matches both CRLF and LF line endings.
        Assert.Equal("First_Death: True\nFirst_Death: False\n", log.ToString().Replace("\r", ""));

        // Once the SteamManager is destroyed and a frame has run, an unlock is expected to do
        // nothing.
        Object.Destroy(steam.GetComponent<SteamManager>());
        Engine.Frame();
        steam.UnlockSteamAchievement("First_Death");
        Assert.False(Unlocked("First_Death"));
    }

    [Fact]
    public void ScreenFadeClearsOnStartAndDarkensAndClearsOnRequest()
    {
        ScreenFade_Controller fade = null;
        TestScene.New("Level 1", () =>
        {
            // The controller sits on the same object as the Image whose alpha is read. The short
            // timings let each transition finish within the one-second RunUntil limits.
            fade = Make("Screen Fade", 0, 0).AddComponent<Image>().gameObject.AddComponent<ScreenFade_Controller>();
            fade.alphaChangeValue = 0.1f;
            fade.screenShowTime = fade.screenFadeTime = 0.05f;
        });
        Image image = fade.GetComponent<Image>();
        // After the opening transition the alpha sits near 0.2 to 0.3, then falls below 0.11
        // within half a second.
        Assert.True(Engine.RunUntil(() => !fade.screenTransitioning, 1));
        Assert.InRange(image.color.a, 0.2f, 0.31f);
        Engine.Run(0.5f);
        Assert.True(image.color.a < 0.11f);

        fade.FadeScreen();
        Assert.True(Engine.RunUntil(() => !fade.screenTransitioning, 1));
        Assert.Equal(1, image.color.a);

        // With these arguments the image turns opaque at once and is clear by 0.25 s while the
        // flag stays set; the flag clears within 0.2 s more.
        fade.ShowHideFade(true, true, 0, 0.2f, 0, 0.2f);
        Assert.Equal(1, image.color.a);
        Engine.Run(0.25f);
        Assert.Equal(0, image.color.a);
        Assert.True(fade.screenTransitioning);
        Engine.Run(0.2f);
        Assert.False(fade.screenTransitioning);

        // An alpha of 0.5 at 0.12 s matches two changes of 0.25 at 0.05 s intervals from 0. The
        // alpha then reaches 1, and the transition ends at 0.25.
        fade.ShowHideFade(false, false, 0.25f, 0.05f, 0.25f, 0.05f);
        Engine.Run(0.12f);
        Assert.Equal(0.5f, image.color.a);
        Assert.True(Engine.RunUntil(() => image.color.a == 1, 1));
        Assert.True(Engine.RunUntil(() => !fade.screenTransitioning, 1));
        Assert.Equal(0.25f, image.color.a);
    }

    [Fact]
    public void CamerasFollowSwitchBoundsAndSetTheLens()
    {
        Camera_Controller follow = null;
        CameraBounds_Controller bounds = null;
        CinemachineVirtualCamera lens = null;
        TestScene.New("Level 1", () =>
        {
            // Target (3,4) plus offsets (2,1) should give (5,5) after one frame, with the camera's
            // z of -10 kept.
            follow = Make("Main Camera", 0, 0).AddComponent<Camera_Controller>();
            follow.transform.position = new Vector3(0, 0, -10);
            follow.target = Make("Player", 3, 4).transform;
            follow.xOffset = 2;
            follow.yOffset = 1;
            bounds = TestScene.CameraBounds();
            lens = Make("Virtual Camera", 0, 0).AddComponent<CinemachineVirtualCamera>();
            lens.gameObject.AddComponent<Camera_Size_Controller>().cinemachineVirtualCamera = lens;
        });
        Engine.Frame();
        Assert.Equal(new Vector3(5, 5, -10), follow.transform.position);
        Assert.Equal(2, lens.m_Lens.OrthographicSize);

        // Index 1 enables bound 1, disables bound 0 and becomes the confiner shape. Repeating
        // index 1 keeps it, and index 2 is expected to leave bound 1 in place.
        PolygonCollider2D[] list = bounds.CameraBoundList;
        bounds.SetCameraBound(1);
        Assert.True(list[1].enabled && !list[0].enabled);
        Assert.Same(list[1], bounds.cinemachineConfiner.m_BoundingShape2D);
        bounds.SetCameraBound(1);
        Assert.True(list[1].enabled);
        bounds.SetCameraBound(2);
        Assert.True(list[1].enabled);
        Assert.Same(list[1], bounds.cinemachineConfiner.m_BoundingShape2D);
    }

    [Fact]
    public void CreditsScrollAndStartOver()
    {
        Credits_Controller credits = null;
        Scrollbar bar = null;
        TestScene.New("Credits", () =>
        {
            credits = Make("Credits", 0, 0).AddComponent<Credits_Controller>();
            // Start at y -10, end at y 10, speed 10: after 1 s the credits are near y 0. By 2.1 s
            // they have passed the end at 2 s and started over, near -9.
            credits.startPosition = Make("Start", 0, -10).transform;
            credits.endPosition = Make("End", 0, 10).transform;
            credits.scrollSpeed = 10;
            bar = Make("Scrollbar", 0, 0).AddComponent<Scrollbar>();
            // The scrollbar gains 0.5 per second, reaching about 0.5 at 1 s and close to, but not
            // above, 1 at 2.1 s.
            bar.gameObject.AddComponent<AutoScrolling_Controller>().scrollSpeed = 0.5f;
        });
        Engine.Run(1);
        Assert.InRange(credits.transform.position.y, -0.5f, 0.5f);
        Assert.InRange(bar.value, 0.49f, 0.52f);
        Engine.Run(1.1f);
        Assert.InRange(credits.transform.position.y, -10, -8);
        Assert.InRange(bar.value, 0.94f, 1);
    }

    class Ending
    {
        public Endgame_Text_Controller text;
        public Text[] lines;
        public AudioSource music, goldSound;
        public GameObject lights;
        public UFO_Controller ufo;
    }

    /// <summary>
    /// Builds the ending with fast timings, sets the HUD gold and starts the sequence; the gold
    /// count decides which way the ending goes.
    /// </summary>
    static Ending BuildEnding(int gold)
    {
        var e = new Ending();
        TestScene.New("Ending", () =>
        {
            TestScene.Hud();
            Make("GameManager", 0, 0).AddComponent<Game_Manager>();
            e.ufo = Make("UFO", 0, 5).AddComponent<UFO_Controller>();
            e.ufo.gameObject.AddComponent<SpriteRenderer>();
            Jeep_Controller jeep = Make("Jeep", 0, 0).AddComponent<Jeep_Controller>();
            e.lights = jeep.jeepLights = Make("Lights", 0, 0, jeep.gameObject);
            e.music = Make("Music", 0, 0).AddComponent<AudioSource>();
            e.text = Make("Endgame Text", 0, 0).AddComponent<Endgame_Text_Controller>();
            e.goldSound = e.text.gameObject.AddComponent<AudioSource>();
            // Every line starts transparent, so an alpha above 0 means it is showing and an alpha
            // of 1 means it is fully shown.
            e.lines = new[] { "Shrine To Anubis Text", "Morgan T. Text", "Font Text", "Gold Aquired Text", "Thank You Text" }
                .Select(name => { Text t = Make(name, 0, 0).AddComponent<Text>(); t.color = new Color(1, 1, 1, 0); return t; }).ToArray();
            e.text.ShrineToAnubisText = e.lines[0];
            e.text.BraletroText = e.lines[1];
            e.text.FontText = e.lines[2];
            e.text.GoldAquired = e.lines[3];
            e.text.ThanksForPlayingText = e.lines[4];
            e.text.backgroundMusic = e.music;
            e.text.goldSoundList = new[] { Clip("Gold 1", 0.1f), Clip("Gold 2", 0.1f), Clip("Gold 3", 0.1f) };
            e.text.alphaChangeFadeIn = e.text.alphaChangeFadeOut = 0.25f;
            e.text.FadeInTime = e.text.FadeOutTime = 0.02f;
            e.text.ShowTime = e.text.ufoShowPauseTime = 0.2f;
            e.text.goldCountTime = 0.02f;
            e.text.backgroundMusicChange = 0.2f;
        });
        // A frame runs before the HUD is looked up by name. The music is started before the
        // sequence so that its later stop can be checked.
        Engine.Frame();
        GameObject.Find("HUD").GetComponent<GameStats_Controller>().SetStats(gold, 0);
        e.music.Play();
        e.text.ActivateEndgameText();
        return e;
    }

    [Fact]
    public void EndingShowsTheLinesInTurnCountsTheGoldAndWithAllOfItShowsTheUfo()
    {
        Random.InitState(5);
        Ending e = BuildEnding(40);
        var shown = new System.Collections.Generic.List<string>();
        var sounds = new System.Collections.Generic.HashSet<AudioClip>();
        // Game time is capped at 20 s, so a sequence that never starts the UFO still ends the
        // loop.
        while (!e.ufo.ufoStarted && Time.time < 20)
        {
            Engine.Frame();
            Assert.True(e.lines.Count(t => t.color.a > 0) <= 1);
            // A line is recorded when it is fully opaque, unless it was the last one recorded, so
            // a showing that lasts many frames counts once.
            shown.AddRange(e.lines.Where(t => t.color.a >= 1 && shown.LastOrDefault() != t.name).Select(t => t.name));
            sounds.Add(e.goldSound.clip);
        }
        Assert.Equal(new[] { "Shrine To Anubis Text", "Morgan T. Text", "Font Text", "Gold Aquired Text", "Thank You Text" }, shown);
        Assert.Equal("Gold Aquired 40/40", e.lines[3].text);
        // Null is excluded because the gold source has no clip until the counting starts; all
        // three clips must be heard.
        Assert.Equal(3, sounds.Count(c => c != null));
        Assert.True(e.ufo.GetComponent<SpriteRenderer>().enabled);
        // A second later the lights are off and the music has stopped, with no scene change.
        Engine.Run(1);
        Assert.False(e.lights.activeSelf);
        Assert.False(e.music.isPlaying);
        Assert.Equal("Ending", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndingWithoutAllTheGoldGoesBackToTheStart()
    {
        // With 3 of 40 gold, the ending should load Intro Outside within 10 s and never start the
        // UFO.
        Ending e = BuildEnding(3);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Intro Outside", 10));
        Assert.False(e.ufo.ufoStarted);
    }

    [Fact]
    public void EndTrailerTextRunsOnceOnKWithTheToTextBesideTheTitle()
    {
        EndTrailerText trailer = null;
        Text[] texts = null;
        TestScene.New("Ending", () =>
        {
            TestScene.Hud();
            Make("GameManager", 0, 0).AddComponent<Game_Manager>();
            trailer = Make("End Trailer Text", 0, 0).AddComponent<EndTrailerText>();
            trailer.gameObject.AddComponent<AudioSource>();
            texts = new[] { "Title", "to", "Studio", "Release" }
                .Select(name => { Text t = Make(name, 0, 0).AddComponent<Text>(); t.color = new Color(1, 1, 1, 0); return t; }).ToArray();
            trailer.ShrineToAnubisText = texts[0];
            trailer.toText = texts[1];
            trailer.BraletroText = texts[2];
            trailer.ReleaseText = texts[3];
            trailer.alphaChangeFadeIn = trailer.alphaChangeFadeOut = 0.25f;
            trailer.FadeInTime = trailer.FadeOutTime = 0.02f;
            trailer.ShowTime = 0.2f;
        });
        Engine.Run(0.5f);
        Assert.All(texts, t => Assert.Equal(0, t.color.a));
        Input.PressKey(KeyCode.K);
        Engine.Frame();
        var order = new System.Collections.Generic.List<string>();
        // Holds the names that were fully opaque on the previous frame, so a name joins the order
        // only on the frame it becomes opaque.
        string[] full = { };
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame();
            // Title and "to" must share the same alpha on every frame, so they reach 1 together
            // and are added in array order.
            Assert.Equal(texts[0].color.a, texts[1].color.a);
            order.AddRange(texts.Where(t => t.color.a >= 1 && !full.Contains(t.name)).Select(t => t.name));
            full = texts.Where(t => t.color.a >= 1).Select(t => t.name).ToArray();
            if (i == 50)
            {
                // A second K halfway through must change nothing: each line is listed once and all
                // end transparent.
                Input.PressKey(KeyCode.K);
            }
        }
        Assert.Equal(new[] { "Title", "to", "Studio", "Release" }, order);
        Assert.All(texts, t => Assert.True(t.color.a <= 0));
    }
}
