// Stand-in for Xam.Plugins.Settings, which no registry serves: CrossSettings.Current keeps the
// values in a JSON file in LocalApplicationData's Preferences subfolder, so they survive a restart
// of the app, and, as the platform's preferences on a phone, "Reset All Settings" (which deletes
// the files at the top of that folder) leaves them.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        readonly object locker = new object();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Preferences", "Settings.json");

        Dictionary<string, object> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
            : new Dictionary<string, object>();

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (locker)
            {
                return Load().TryGetValue(key, out var value) && value != null ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (locker)
            {
                var values = Load();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                return true;
            }
        }
    }
}
