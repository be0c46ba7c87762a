// A plain stand-in for the Unity engine's value types and maths, not the engine.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // t is clamped to 0..1.
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    // Rotations are handed on, never computed.
    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Min(float a, float b) { return Math.Min(a, b); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }

        // Sign(0) is 1.
        public static float Sign(float f) { return f >= 0 ? 1 : -1; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The top is excluded.
        public static int Range(int min, int max) { return random.Next(min, max); }

        // Both ends are included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(int.MaxValue) / (float)(int.MaxValue - 1));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        // Each frame is a sixtieth of a second, times timeScale, so a paused game stands still.
        public static float deltaTime { get { return timeScale / 60; } }
    }
}
