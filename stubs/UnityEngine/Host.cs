// Stand-in for the Unity engine's static services (UnityEngine), not Unity's code: time, mouse,
// log, IMGUI, screen, scene indices and Resources, each with the setter the host plays it by.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>();
        public static bool GetMouseButton(int button) { return held.Contains(button); }
        // The host's hand on the mouse.
        public static void SetMouseButton(int button, bool down) { if (down) held.Add(button); else held.Remove(button); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class GUI
    {
        internal static readonly HashSet<string> clicked = new HashSet<string>();
        // The host clicks the button with this text; Button answers true for it in this frame.
        public static void Click(string text) { clicked.Add(text); }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return clicked.Contains(text); }
    }

    public static class Screen
    {
        public static int height = 1080;
    }

    public static class Application
    {
        public static int loadedLevel, levelCount = 1;
        public static void LoadLevel(int index) { loadedLevel = index; }
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Object[] found = Engine.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { }
}
