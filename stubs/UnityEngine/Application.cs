// Stand-in for the Unity engine: Application, SystemInfo, Debug, Time, Random, Mathf, Network.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Player settings: the bundle version and identifier.
        /// </summary>
        public static string version
        {
            // Always 1.0.0, unlike Unity, which gives the version set in the project's player
            // settings.
            get { return "1.0.0"; }
        }

        public static string identifier
        {
            get { return "com.example.tribemaster"; }
        }

        /// <summary>
        /// The folder for saved data; the environment variable UNITY_PERSISTENT_DATA_PATH moves it.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                                        ".config", "unity3d", "DefaultCompany", "TribeMaster");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// No browser here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            // Only sets the flag that QuitRequested and Engine.Run read, so the host program stops
            // the game, unlike a Unity player, which shuts itself down.
            Engine._quit = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Stable for this machine: a hash of its machine id, or of its name.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName;
                if (File.Exists("/etc/machine-id"))
                {
                    seed = File.ReadAllText("/etc/machine-id").Trim();
                }
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts the same game time.
        /// </summary>
        public static float deltaTime
        {
            // Fixed, unlike Unity, where it is the measured length of the last frame.
            get { return 0.02f; }
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            // Seeds System.Random, so a seed gives other numbers than the same seed gives in
            // Unity.
            _random = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded; equal bounds give min, and min above max counts down from min.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + _random.Next(max - min);
            }
            if (min > max)
            {
                return min - _random.Next(min - max);
            }
            return min;
        }

        /// <summary>
        /// Both ends can be returned.
        /// </summary>
        public static float Range(float min, float max)
        {
            float t = (float)(_random.Next() / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            // The % keeps the sign of t, unlike Unity's wrap with Mathf.Repeat: for t = -1 and
            // length = 2, cycle is -1 and this returns -1, where Unity returns 1.
            float cycle = t % (length * 2);
            return length - Math.Abs(cycle - length);
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                try
                {
                    foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                    {
                        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(address))
                        {
                            return address.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                }
                return "127.0.0.1";
            }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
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
    }
}
