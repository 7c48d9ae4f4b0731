// Stands in for Syncfusion.Licensing and the Core licence check: a key may be registered, but no licence server is reachable, so every key is refused and the controls run unlicensed.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey) { }
    }
}

namespace Syncfusion.Maui.Core.Internals
{
    public static class LicenseHelper
    {
        static bool noticeShown;

        /// <summary>Checks the registered key; none passes. As unlicensed controls do, a notice is shown once and the control goes on.</summary>
        public static bool ValidateLicense(object control, bool isLicenseCheckDisabled = false)
        {
            if (!noticeShown)
            {
                noticeShown = true;
                System.Console.Error.WriteLine("Syncfusion licence: the registered key is not valid; the controls run unlicensed.");
            }

            return false;
        }
    }
}
