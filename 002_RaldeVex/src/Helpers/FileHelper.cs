using Microsoft.Maui.Storage;

namespace elvotor.Helpers
{
    // Files in the app's data folder, and the strain of the day where the platform keeps it in its user defaults.
    public class FileHelper
    {
        /// <summary>
        /// StrainOfDayManager writes this same preference key directly on Android, so both paths
        /// share one value.
        /// </summary>
        const string StrainOfDayKey = "StrainOfDay";

        public string GetLocalFilePath(string filename) => Path.Combine(FileSystem.AppDataDirectory, filename);

        public void SetUserDefaults(string value) => Preferences.Set(StrainOfDayKey, value);

        /// <summary>
        /// Null when nothing is stored.
        /// </summary>
        public string GetUserDefaults() => Preferences.Get(StrainOfDayKey, null);

        public bool ContainsUserDefaults() => Preferences.ContainsKey(StrainOfDayKey);
    }
}
