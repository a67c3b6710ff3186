// Stand-in for the engine's (Unity's) input, console and small services: Input and KeyCode, Debug,
// the SerializeField and ContextMenu attributes, LayerMask, Application.persistentDataPath and
// JsonUtility. Input is set by the host (the example, a test); not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, K }

    /// <summary>The host presses buttons and keys and sets axes; a press or release is seen during the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<object> pending = new HashSet<object>(), current = new HashSet<object>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => current.Contains("down " + buttonName);
        public static bool GetButtonUp(string buttonName) => current.Contains("up " + buttonName);
        public static bool GetKeyDown(KeyCode key) => current.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressButton(string buttonName) => pending.Add("down " + buttonName);
        public static void ReleaseButton(string buttonName) => pending.Add("up " + buttonName);
        public static void PressKey(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            current.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame() => current.Clear();

        internal static void Clear()
        {
            axes.Clear();
            pending.Clear();
            current.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Application
    {
        /// <summary>Where a game keeps its files; in this stand-in ~/.config/unity3d unless the host points it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d");
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
