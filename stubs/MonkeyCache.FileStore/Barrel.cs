// Stand-in for MonkeyCache.FileStore: each key is a JSON file with its expiry, kept under the app
// data folder and Barrel.ApplicationId.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace MonkeyCache
{
    /// <summary>
    /// The public MonkeyCache IBarrel also has members such as Empty, EmptyAll and GetExpiration;
    /// this stub keeps only Add, Get, IsExpired and Exists.
    /// </summary>
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        T Get<T>(string key);
        bool IsExpired(string key);
        bool Exists(string key);
    }
}

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        class Entry
        {
            public DateTime ExpiresUtc { get; set; }
            public string Data { get; set; }
        }

        public static string ApplicationId { get; set; } = string.Empty;

        static readonly Lazy<Barrel> current = new Lazy<Barrel>(() => new Barrel());

        public static IBarrel Current => current.Value;

        static string PathOf(string key)
        {
            var dir = Path.Combine(FileSystem.AppDataDirectory, ApplicationId, "MonkeyCache");
            Directory.CreateDirectory(dir);
            var name = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
            return Path.Combine(dir, name + ".json");
        }

        static Entry Read(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry { ExpiresUtc = DateTime.UtcNow.Add(expireIn), Data = JsonConvert.SerializeObject(data) };
            File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
        }

        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Data);
        }

        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || entry.ExpiresUtc < DateTime.UtcNow;
        }

        public bool Exists(string key) => Read(key) != null;
    }
}
