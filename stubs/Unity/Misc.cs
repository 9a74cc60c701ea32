// Stand-in for small parts of Unity's engine: Debug (console lines), Mathf, Color, Time, SystemInfo
// (a stand-in device), Random, SerializeField and Camera.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// In this stub each level writes one bracketed line to standard output, while Unity writes to
    /// its Console window and log file.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine("[Log] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("[Error] " + message);
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    // Set by Engine.RunFrame.
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    // The stand-in device; each value is a stub-only setting.
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string deviceModel { get; set; } = "Stand-in device";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
    }

    public static class Random
    {
        // max is excluded.
        public static int Range(int min, int max)
        {
            return System.Random.Shared.Next(min, max);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// This stub's Camera is empty, while Unity's Camera has its own members, such as its field of
    /// view.
    /// </summary>
    public class Camera : Behaviour
    {
    }
}
