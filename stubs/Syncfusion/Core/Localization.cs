// Stands in for Syncfusion.Maui.Core.Localization: texts from the app's resource manager, if it set one, else from the control's own resources.
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Syncfusion.Maui.Core.Localization
{
    public class LocalizationResourceAccessor
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo Culture { get; set; }

        public static string GetString(string text)
        {
            try
            {
                return ResourceManager?.GetString(text, Culture ?? CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        /// <summary>Uses the control's resources named <paramref name="baseName"/> when the app set none and a loaded assembly holds them.</summary>
        public static void InitializeDefaultResource(string baseName)
        {
            if (ResourceManager != null)
                return;
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(baseName + ".resources"));
            if (assembly != null)
                ResourceManager = new ResourceManager(baseName, assembly);
        }
    }
}
