/*
 * Shared keys and settings for the app. Static strings can be reassigned at run time, while const
 * strings and values are fixed at compile time.
 */
using elvotor.Helpers;

namespace RaldeVex.AppConstants
{
    public static class Constants
    {
        // Key prefixes; App appends the app version at start.
        public static string popupversion = "popupversion";
        public static string AppOpenedCount = "AppOpenedCount";
        public static string CurrentVersionStrainSaves = "CurrentVersionStrainSaves";

        /// <summary>
        /// Const keys, unlike the prefixes above, cannot be changed at start, so they read and
        /// write the same entries in every app version.
        /// </summary>
        public const string AppOnBoardingScreenSeen = "AppOnBoardingScreenSeen";
        public const string AppOnBoardingChatSeen = "AppOnBoardingChatSeen";
        public const string PollQuestionOptionSelected = "PollQuestionOptionSelected";
        public const string AppSignUpFirstRun = "AppSignUpFirstRun";
        public const string InAppProductId = "elvotor.fullaccess";

        public const string ApplicationId = "elvotor-parse-app";
        public const string Key = "elvotor-parse-key";
        public const string TermsURL = "https://elvotor.com/terms-of-use";
        public const string PrivacyPolicyURL = "https://elvotor.com/privacy-policy";

        /// <summary>
        /// Shared limit on uses before purchase is needed, forwarded by elvotor's Constants as
        /// well.
        /// </summary>
        public const int FreeUsesLimit = 5;
        /// <summary>
        /// Expression-bodied, so each read asks StorageHelper again rather than keeping a copy.
        /// </summary>
        public static bool InAppPurchased => StorageHelper.InAppPurchased;
        public static bool ShowAd => StorageHelper.ShowAd;

        public static readonly Color ColorAccent = Color.FromArgb("#2E7D32");
        public static readonly Color DashboardItemBackgroundColor = Color.FromArgb("#F2F2F2");
    }
}
