// Stand-in for the Unity engine's smaller types that these scripts call: components without behaviour
// (no physics, no rendering), Time, Debug, WaitForSeconds and the inspector's attributes.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public static class Time
    {
        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static float time;
        internal static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute { }
}
