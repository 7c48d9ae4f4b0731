/*
 * Thin wrappers over MAUI Preferences that read, write and test keyed values, plus purchase and ad
 * flags worked out from them. A purchase counts as made only when a key named by the in-app
 * product id exists.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace elvotor.Helpers
{
    public class StorageHelper
    {
        public static int ReadLocalVariableInt(string variable)
        {
            // A missing key yields 0, not an exception.
            return Preferences.Get(variable, 0);
        }

        public static void SaveLocalVariable(string variable, string value)
        {
            Preferences.Set(variable, value);
        }

        public static void SaveLocalVariable(string variable, int value)
        {
            Preferences.Set(variable, value);
        }

        public static void SaveLocalVariable(string variable, bool value)
        {
            Preferences.Set(variable, value);
        }

        public static bool ExistLocalVariable(string variable)
        {
            return Preferences.ContainsKey(variable);
        }

        public static bool ShowAd
        {
            get
            {
                // ShowAd is always the inverse of InAppPurchased.
                if (InAppPurchased)
                    return false;
                return true;
            }
        }

        public static bool InAppPurchased
        {
            get
            {
                // Only whether the key exists matters; whatever value is stored, even false,
                // counts as purchased.
                if (ExistLocalVariable(RaldeVex.AppConstants.Constants.InAppProductId))
                    return true;
                return false;
            }
        }

        public static async Task SavePropertiesAsync()
        {
        }
    }
}
