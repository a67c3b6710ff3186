using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for the opening scene: builds "Intro Outside", runs the frame loop,
/// presses Submit once the menu shows, and stops when the level has changed.
/// </summary>
public static class Program
{
    public static int Main()
    {
        IntroOutsideScene intro = null;
        Engine.NewScene("Intro Outside", () => intro = IntroOutsideScene.Build());
        Rigidbody2D jeepBody = intro.jeep.GetComponent<Rigidbody2D>();

        var steps = new (string line, Func<bool> seen)[]
        {
            ("jeep caught the player", () => intro.player.followJeep),
            ("jeep stopped and menu shown", () => intro.mainMenu.mainMenu.activeSelf),
            ("jeep resumed", () => jeepBody.velocity.x > 0),
            ("player out and walking", () => !intro.player.followJeep),
            ("level loaded: Intro Inside", () => SceneManager.GetActiveScene().name == "Intro Inside"),
        };
        foreach ((string line, Func<bool> seen) in steps)
        {
            if (!Engine.RunUntil(seen, 60))
            {
                Console.Error.WriteLine("Not seen within 60 s: " + line);
                return 1;
            }
            Console.WriteLine($"[{Time.time:F2} s] {line}");
            if (intro.mainMenu.mainMenu.activeSelf)
            {
                Input.PressButton("Submit");
            }
        }
        return 0;
    }
}
