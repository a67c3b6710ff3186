using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The scripts share the engine's static state.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the engine afresh for a test: the scripts' static state too.</summary>
static class TestScene
{
    public static void New(string name, Action build)
    {
        BackgroundMusic_Controller.instance = null;
        Steam_Achievements.script = null;
        Engine.NewScene(name, build);
    }

    public static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
}
