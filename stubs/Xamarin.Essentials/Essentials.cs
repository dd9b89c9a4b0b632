// Stand-in for Xamarin.Essentials (a device): the phone's services answered by this machine.
// Preferences are kept in a JSON file in the app data folder; Browser and Launcher print the
// address they were asked to open instead of opening it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// On a device this is the app's private folder given by the platform. Here it is the
        /// folder named by VALTETIA_DATA, or a VALTETIA.Mobile folder under the user's local
        /// application data, and it is created on every read.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("VALTETIA_DATA");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VALTETIA.Mobile");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        static Dictionary<string, JsonElement> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? new Dictionary<string, JsonElement>()
                : new Dictionary<string, JsonElement>();
        }

        static T GetValue<T>(string key, T defaultValue)
        {
            lock (gate)
                return Load().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
        }

        static void SetValue<T>(string key, T value)
        {
            lock (gate)
            {
                var all = Load();
                all[key] = JsonSerializer.SerializeToElement(value);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
            }
        }

        public static string Get(string key, string defaultValue) => GetValue(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => GetValue(key, defaultValue);
        public static int Get(string key, int defaultValue) => GetValue(key, defaultValue);
        public static void Set(string key, string value) => SetValue(key, value);
        public static void Set(string key, bool value) => SetValue(key, value);
        public static void Set(string key, int value) => SetValue(key, value);

        public static void Clear()
        {
            lock (gate)
                File.Delete(FilePath);
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// A device reports its actual network state, but this stub always reports Internet, so
        /// offline paths are never taken.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public readonly struct DevicePlatform
    {
        readonly string name;
        DevicePlatform(string name) => this.name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform Create(string name) => new DevicePlatform(name);
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && other == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? string.Empty;
    }

    public enum DeviceType { Unknown, Physical, Virtual }

    public static class DeviceInfo
    {
        public static string Model => RuntimeInformation.OSArchitecture.ToString();
        public static string Manufacturer => "Unknown";
        public static string Name => Environment.MachineName;
        public static string VersionString => Environment.OSVersion.Version.ToString();
        /// <summary>
        /// A device reports its own platform. Here the platform is built from the OS description
        /// string, so it equals DevicePlatform.Android or iOS only when that string is exactly
        /// "Android" or "iOS".
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Create(RuntimeInformation.OSDescription);
        public static string Idiom => "Desktop";
        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public static class VersionTracking
    {
        public static bool IsFirstLaunchEver { get; private set; }

        public static void Track()
        {
            IsFirstLaunchEver = !Preferences.Get("VersionTracking.Launched", false);
            Preferences.Set("VersionTracking.Launched", true);
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("OPEN " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        // Only web addresses can be opened here; app schemes such as tg:// have no app behind them.
        public static Task<bool> CanOpenAsync(string uri) =>
            Task.FromResult(uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase));

        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("OPEN " + uri);
            return Task.CompletedTask;
        }
    }
}
