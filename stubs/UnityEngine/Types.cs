// Stand-in for the Unity engine's value types and static services (Vector3, Color, Mathf, Random, Time,
// Input, Screen) and the inspector attributes: only what the game's scripts and the example call.
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Record equality compares x, y and z exactly, unlike Unity's Vector3 ==, which treats vectors
    /// closer than 1e-5 as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public static Vector3 up => new Vector3(0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// Compared exactly, channel by channel.
    /// </summary>
    public record struct Color(float r, float g, float b, float a)
    {
        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

        public static int Max(int a, int b) => Math.Max(a, b);

        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>
        /// From 0 to 1, both included.
        /// </summary>
        public static float value => (float)(Source.Next() / (double)(int.MaxValue - 1));

        public static float Range(float min, float max) => min + value * (max - min);

        /// <summary>
        /// The max is excluded.
        /// </summary>
        public static int Range(int min, int max) => Source.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Alpha1,
        Alpha2,
        Alpha3
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, unlike Unity, where width and height give the current screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
