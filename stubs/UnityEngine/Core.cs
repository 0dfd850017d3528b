// Stand-in for the Unity engine's value types, static services and attributes that the game's
// scripts call (vectors, colours, Random, Time, Input, Application, PlayerPrefs, RemoteSettings,
// Debug, ...). Host settings (device, network, remote values) are plain static members here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up
        {
            get { return new Vector2(0f, 1f); }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static bool operator ==(Color x, Color y)
        {
            // Exact comparison of each channel; Unity's operator counts colours a tiny distance
            // apart as equal.
            return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Color color && this == color;
        }

        public override int GetHashCode()
        {
            return (r, g, b, a).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so runs repeat exactly; the sequence differs from Unity's own generator
        /// for the same seed.
        /// </summary>
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// min inclusive, max exclusive; min when the range is empty.
        /// </summary>
        public static int Range(int min, int max)
        {
            return min >= max ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // max is never returned here, since NextDouble stays below 1; Unity's float Range
            // includes max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        public static float time
        {
            // Frame time, not wall time: the frame count times 0.02 s, so 0 before the first Step
            // and 1.00 after 50 steps.
            get { return (float)Engine.Now; }
        }

        public static float deltaTime
        {
            get { return Engine.DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            // Equals deltaTime, because there is no time scale here.
            get { return Engine.DeltaTime; }
        }
    }

    public static class Input
    {
        /// <summary>
        /// Settable for the host; in Unity it is read-only and comes from the device's
        /// accelerometer.
        /// </summary>
        public static Vector3 acceleration { get; set; }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Unity's identifier, platform and internetReachability are read-only; here the host sets
        /// them.
        /// </summary>
        public static string identifier { get; set; }
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }

        static Application()
        {
            ResetState();
        }

        internal static void ResetState()
        {
            identifier = "com.example.program";
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] open " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("[device] vibrate");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, until Engine.Reset; Unity writes PlayerPrefs to the device's
        /// storage.
        /// </summary>
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static IEnumerable<KeyValuePair<string, object>> All
        {
            // A listing for the host; Unity's PlayerPrefs cannot enumerate its keys.
            get { return values.ToList(); }
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    /// <summary>
    /// The remote dashboard's values, as the host sets them.
    /// </summary>
    public static class RemoteSettings
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void ResetState()
        {
            values.Clear();
        }

        public static void Set(string key, string value)
        {
            values[key] = value;
        }

        public static void ForceUpdate()
        {
            // Only writes a line; in Unity it fetches the dashboard's values again.
            Console.WriteLine("[remote] force update");
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return values.TryGetValue(key, out var value) && bool.TryParse(value, out var result) ? result : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.AllObjects().OfType<T>().ToArray();
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log
    }

    public static class Debug
    {
        internal static readonly List<KeyValuePair<LogType, string>> entries = new List<KeyValuePair<LogType, string>>();

        public static IList<KeyValuePair<LogType, string>> Entries
        {
            // Every log is recorded here as well as printed; Unity's Debug offers no such list.
            get { return entries.ToList(); }
        }

        static void Write(LogType type, object message, Object context)
        {
            string text = Convert.ToString(message, CultureInfo.InvariantCulture);
            entries.Add(new KeyValuePair<LogType, string>(type, text));
            Console.WriteLine("[" + type + (ReferenceEquals(context, null) ? string.Empty : " " + context.name) + "] " + text);
        }

        public static void Log(object message, Object context = null)
        {
            Write(LogType.Log, message, context);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Write(LogType.Warning, message, context);
        }

        public static void LogError(object message, Object context = null)
        {
            Write(LogType.Error, message, context);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), null);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), null);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity shows it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Evaluates its keys linearly, clamped at the ends.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// Unity interpolates between keys with their tangents; curves made by Linear agree with
        /// it, but other key sets may not.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var from = keys[i - 1];
                    return from.value + (keys[i].value - from.value) * (time - from.time) / (keys[i].time - from.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct ParticleCollisionEvent
    {
    }

    /// <summary>
    /// Android's Java side, answering the calls the scripts make: the device's id (from the
    /// TelephonyManager that the activity gives; one made without a Context throws, as on Android),
    /// and a launch intent for the installed apps. Any other call throws, as a missing Java method would.
    /// </summary>
    public class AndroidJavaObject
    {
        public static string DeviceId;
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

        readonly string className;
        readonly object[] constructorArgs;

        static AndroidJavaObject()
        {
            ResetState();
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            constructorArgs = args;
        }

        internal static void ResetState()
        {
            DeviceId = "000000000000000";
            InstalledPackages.Clear();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result;
            if (className == "android.telephony.TelephonyManager" && methodName == "getDeviceId")
                result = constructorArgs.Length > 0 ? DeviceId : throw new Exception("java.lang.NullPointerException: TelephonyManager has no Context");
            else if (className == "android.app.Activity" && methodName == "getSystemService" && (string)args[0] == "phone")
                result = new AndroidJavaObject("android.telephony.TelephonyManager", this);
            else if (className == "android.app.Activity" && methodName == "getPackageManager")
                result = new AndroidJavaObject("android.content.pm.PackageManager");
            else if (className == "android.content.pm.PackageManager" && methodName == "getLaunchIntentForPackage")
                result = InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null;
            else
                throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in " + className);
            return (T)result;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new Exception("java.lang.NoSuchFieldError: no field " + fieldName + " in " + className);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
