/*
 * Stores one strain of the day as a JSON string, in Preferences under "StrainOfDay" on Android and
 * through FileHelper's user-default methods on other platforms. Saving replaces the previous
 * value. GetStrainofDay returns the raw JSON, so callers deserialize it.
 */
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using RaldeVex;

namespace elvotor.Helpers
{
    public static class StrainOfDayManager
    {
        public static void SaveStrainofDay(StrainsModel strainOfDay)
        {
            if (PlatformHelper.isAndroid())
            {
                Preferences.Set("StrainOfDay", Newtonsoft.Json.JsonConvert.SerializeObject(strainOfDay));
            }
            else
            {
                // A new FileHelper is created on each call; this class keeps no state of its own.
                FileHelper service = new FileHelper();
                service.SetUserDefaults(Newtonsoft.Json.JsonConvert.SerializeObject(strainOfDay));
            }
        }
        
        public static string GetStrainofDay()
        {
            if (PlatformHelper.isAndroid())
            {
                // Returns null when nothing has been saved on Android.
                return Preferences.Get("StrainOfDay",null);
            }
            else
            {
                FileHelper service = new FileHelper();
                return service.GetUserDefaults();
            }
        }
        
        public static bool ContainsStrainofDay()
        {
            if (PlatformHelper.isAndroid())
            {
                return Preferences.ContainsKey("StrainOfDay");
            }
            else
            {
                FileHelper service = new FileHelper();
                return service.ContainsUserDefaults();
            }
        }
    }
}
