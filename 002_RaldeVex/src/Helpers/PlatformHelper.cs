/*
 * Tells whether the app runs on Android and builds the store address used for sharing.
 */
namespace elvotor.Helpers
{
    public static class PlatformHelper
    {
        public static bool isAndroid() => DeviceInfo.Current.Platform == DevicePlatform.Android;

        /// <summary>
        /// Android gets the Play Store address and any other platform the App Store's; both end in
        /// the package name.
        /// </summary>
        public static string AppStoreLink => isAndroid()
            ? "https://play.google.com/store/apps/details?id=" + AppInfo.Current.PackageName
            : "https://apps.apple.com/app/id" + AppInfo.Current.PackageName;
    }
}
