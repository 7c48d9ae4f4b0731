// Stand-in for MAUI Essentials storage (Preferences, SecureStorage, FileSystem): values kept in a JSON file in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Maui.Storage
{
    /// <summary>The device's data folder: RALDEVEX_DATA, else LocalApplicationData/RaldeVex.</summary>
    public static class DataFolder
    {
        public static string Path
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("RALDEVEX_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RaldeVex");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    // One JSON file holding both sections; read and written on every access so that each data folder stands alone.
    internal static class SettingsFile
    {
        static readonly object Gate = new object();
        static string FilePath => System.IO.Path.Combine(DataFolder.Path, "settings.json");

        static JObject Load()
        {
            var p = FilePath;
            if (!File.Exists(p)) return new JObject();
            try { return JObject.Parse(File.ReadAllText(p)); } catch (JsonException) { return new JObject(); }
        }

        public static JToken Read(string section, string key)
        {
            lock (Gate) return (Load()[section] as JObject)?[key];
        }

        public static void Change(string section, Action<JObject> change)
        {
            lock (Gate)
            {
                var root = Load();
                if (root[section] is not JObject s) root[section] = s = new JObject();
                change(s);
                File.WriteAllText(FilePath, root.ToString());
            }
        }
    }

    public interface IPreferences
    {
        bool ContainsKey(string key, string sharedName = null);
        void Remove(string key, string sharedName = null);
        void Set<T>(string key, T value, string sharedName = null);
        T Get<T>(string key, T defaultValue, string sharedName = null);
    }

    public class PreferencesImplementation : IPreferences
    {
        static string Section(string sharedName) => string.IsNullOrEmpty(sharedName) ? "Preferences" : "Preferences." + sharedName;

        public bool ContainsKey(string key, string sharedName = null) => SettingsFile.Read(Section(sharedName), key) != null;
        public void Remove(string key, string sharedName = null) => SettingsFile.Change(Section(sharedName), s => s.Remove(key));

        /// <summary>
        /// Any value Json.NET can serialise is stored here, while MAUI's Preferences takes only its
        /// supported types (strings, booleans, numbers, DateTime) and throws NotSupportedException
        /// for others.
        /// </summary>
        public void Set<T>(string key, T value, string sharedName = null) => SettingsFile.Change(Section(sharedName), s =>
        {
            if (value == null) s.Remove(key); // as MAUI: a null value removes the key
            else s[key] = JToken.FromObject(value);
        });

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            var token = SettingsFile.Read(Section(sharedName), key);
            if (token == null || token.Type == JTokenType.Null) return defaultValue;
            try { return token.ToObject<T>(); } catch (Exception) { return defaultValue; }
        }
    }

    public static class Preferences
    {
        public static IPreferences Default { get; } = new PreferencesImplementation();

        public static bool ContainsKey(string key) => Default.ContainsKey(key);
        public static void Remove(string key) => Default.Remove(key);

        public static string Get(string key, string defaultValue) => Default.Get(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Default.Get(key, defaultValue);
        public static int Get(string key, int defaultValue) => Default.Get(key, defaultValue);
        public static double Get(string key, double defaultValue) => Default.Get(key, defaultValue);
        public static float Get(string key, float defaultValue) => Default.Get(key, defaultValue);
        public static long Get(string key, long defaultValue) => Default.Get(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Default.Get(key, defaultValue);

        public static void Set(string key, string value) => Default.Set(key, value);
        public static void Set(string key, bool value) => Default.Set(key, value);
        public static void Set(string key, int value) => Default.Set(key, value);
    }

    public interface ISecureStorage
    {
        Task<string> GetAsync(string key);
        Task SetAsync(string key, string value);
        bool Remove(string key);
    }

    public class SecureStorageImplementation : ISecureStorage
    {
        /// <summary>
        /// Values sit as plain text in the same settings.json as the preferences, while MAUI keeps
        /// them in storage the platform encrypts.
        /// </summary>
        const string Section = "SecureStorage";
        public Task<string> GetAsync(string key) => Task.FromResult((string)SettingsFile.Read(Section, key));
        /// <summary>
        /// A null value is stored and later read back as null rather than rejected, while MAUI's
        /// SecureStorage.SetAsync throws ArgumentNullException for it.
        /// </summary>
        public Task SetAsync(string key, string value)
        {
            SettingsFile.Change(Section, s => s[key] = value);
            return Task.CompletedTask;
        }
        public bool Remove(string key)
        {
            bool found = false;
            SettingsFile.Change(Section, s => found = s.Remove(key));
            return found;
        }
    }

    public static class SecureStorage
    {
        public static ISecureStorage Default { get; } = new SecureStorageImplementation();
        public static Task<string> GetAsync(string key) => Default.GetAsync(key);
        public static Task SetAsync(string key, string value) => Default.SetAsync(key, value);
        public static bool Remove(string key) => Default.Remove(key);
    }

    public interface IFileSystem
    {
        string AppDataDirectory { get; }
        string CacheDirectory { get; }
    }

    public class FileSystemImplementation : IFileSystem
    {
        public string AppDataDirectory => DataFolder.Path;
        public string CacheDirectory
        {
            get { var d = System.IO.Path.Combine(DataFolder.Path, "cache"); Directory.CreateDirectory(d); return d; }
        }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new FileSystemImplementation();
        public static string AppDataDirectory => Current.AppDataDirectory;
        public static string CacheDirectory => Current.CacheDirectory;
    }
}

namespace Microsoft.Maui.Media
{
    // The namespace exists for the files that import it.
    internal static class MediaNamespace { }
}
