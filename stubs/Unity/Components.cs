// Stand-in for UnityEngine's Debug log, Gizmos, and the Camera, AudioSource and MeshRenderer components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>Each draw call is kept in drawn, with the colour in force; Engine.DrawGizmos clears it.</summary>
    public static class Gizmos
    {
        public static readonly List<string> drawn = new List<string>();
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) => drawn.Add("Sphere " + center + " radius " + radius + " " + color);
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>Renders a unit mesh, so its bounds are the transform's position and world scale.</summary>
    public class MeshRenderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
}
