// Stands in for MonkeyCache.FileStore's Barrel (package not served here): a small working cache with only
// the members the app calls. Each entry is one JSON file (System.Text.Json) holding its key, its expiry
// and its data, in <app data>/<ApplicationId>/MonkeyCacheFS; the app data folder is
// FileSystem.AppDataDirectory, or a folder under the temp folder where no platform has set FileSystem.
// As in the package, Get returns an entry's data even when it has expired, and IsExpired is true for an
// expired or absent entry.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Maui.Storage;

namespace MonkeyCache.FileStore;

public class Barrel
{
    static readonly Lazy<Barrel> current = new Lazy<Barrel>(() => new Barrel());
    readonly object gate = new object();

    Barrel()
    {
    }

    public static string ApplicationId { get; set; } = string.Empty;

    public static Barrel Current => current.Value;

    public void Add<T>(string key, T data, TimeSpan expireIn)
    {
        var entry = new Entry
        {
            Key = key,
            ExpiresUtc = DateTime.UtcNow.Add(expireIn),
            Data = JsonSerializer.Serialize(data),
        };
        lock (gate)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(PathOf(key), JsonSerializer.Serialize(entry));
        }
    }

    public T Get<T>(string key)
    {
        var entry = Read(key);
        return entry == null ? default : JsonSerializer.Deserialize<T>(entry.Data);
    }

    public bool IsExpired(string key)
    {
        var entry = Read(key);
        return entry == null || entry.ExpiresUtc < DateTime.UtcNow;
    }

    public void EmptyAll()
    {
        lock (gate)
        {
            if (!Directory.Exists(Folder))
                return;
            foreach (var file in Directory.GetFiles(Folder, "*.json"))
                File.Delete(file);
        }
    }

    Entry Read(string key)
    {
        lock (gate)
        {
            var path = PathOf(key);
            return File.Exists(path) ? JsonSerializer.Deserialize<Entry>(File.ReadAllText(path)) : null;
        }
    }

    static string Folder
    {
        get
        {
            string appData;
            try
            {
                appData = FileSystem.AppDataDirectory;
            }
            catch (Exception)
            {
                appData = Path.Combine(Path.GetTempPath(), "MonkeyCache.FileStore");
            }
            return Path.Combine(appData, ApplicationId ?? string.Empty, "MonkeyCacheFS");
        }
    }

    static string PathOf(string key) =>
        Path.Combine(Folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + ".json");

    class Entry
    {
        public string Key { get; set; }
        public DateTime ExpiresUtc { get; set; }
        public string Data { get; set; }
    }
}
