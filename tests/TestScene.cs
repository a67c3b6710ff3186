using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cinemachine;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using static IntroOutsideScene;

// The scripts share the engine's static state.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the engine afresh for a test, the scripts' static state and the saves too, and builds the common parts.</summary>
static class TestScene
{
    public static void New(string name, Action build)
    {
        BackgroundMusic_Controller.instance = null;
        Steam_Achievements.script = null;
        SteamUserStats.ResetAllStats(true);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.NewScene(name, build);
    }

    public static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);

    /// <summary>The HUD with its texts and sprites, and the achievements on Steam.</summary>
    public static GameStats_Controller Hud()
    {
        GameObject hud = Make("HUD", 0, 0);
        hud.tag = "HUD";
        foreach (string text in new[] { "GoldText", "DeathText" })
        {
            Make(text, 0, 0, hud).AddComponent<Text>();
        }
        foreach (string sprite in new[] { "GoldSprite", "DeathSprite" })
        {
            Make(sprite, 0, 0, hud).AddComponent<Image>();
        }
        hud.AddComponent<SaveLoad_Controller>();
        GameObject steam = Make("Steam", 0, 0);
        steam.AddComponent<SteamManager>();
        steam.AddComponent<Steam_Achievements>();
        return hud.AddComponent<GameStats_Controller>();
    }

    /// <summary>Camera bounds 0 (enabled) and 1, and the confiner they steer.</summary>
    public static CameraBounds_Controller CameraBounds()
    {
        CameraBounds_Controller bounds = Make("Camera Bounds", 0, 0).AddComponent<CameraBounds_Controller>();
        bounds.CameraBoundList = new[] { Make("Bound 0", 0, 0).AddComponent<PolygonCollider2D>(), Make("Bound 1", 0, 0).AddComponent<PolygonCollider2D>() };
        bounds.CameraBoundList[1].enabled = false;
        bounds.cinemachineConfiner = Make("Camera", 0, 0).AddComponent<CinemachineConfiner>();
        return bounds;
    }

    public static int Lasers() => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == "Laser(Clone)");

    /// <summary>A laser template as the shooters hold it.</summary>
    public static GameObject Laser(float speed)
    {
        GameObject laser = Engine.Prefab("Laser");
        Body(laser);
        Box(laser, 0.5f, 0.2f, true);
        laser.AddComponent<Laser_Controller>().laserSpeed = speed;
        return laser;
    }
}
