/*
 * Gives code in the elvotor namespaces its own Constants, FirebaseConstants and CacheConstants.
 * The first forwards to RaldeVex's Constants so both names read the same values.
 */
namespace elvotor.AppConstants
{
    public static class Constants
    {
        /// <summary>
        /// Forwards on each read, so it follows StorageHelper as it changes.
        /// </summary>
        public static bool InAppPurchased => RaldeVex.AppConstants.Constants.InAppPurchased;
        /// <summary>
        /// A const copied from a const, so both always hold the same number.
        /// </summary>
        public const int FreeUsesLimit = RaldeVex.AppConstants.Constants.FreeUsesLimit;
    }

    public static class FirebaseConstants
    {
        public const string FirebaseDatabaseLink = "https://elvotor.firebaseio.com/";

        // The strain-recommendation service; RALDEVEX_CHAT_URL points it at this machine.
        public static readonly string StrainRecommendationLink =
            Environment.GetEnvironmentVariable("RALDEVEX_CHAT_URL") ?? "http://localhost:5180/strainrecommendation";
    }

    public static class CacheConstants
    {
        public const string SavedStrainsKey = "SavedStrains";
        public const string StrainRatingsKey = "StrainRatings";
        public const string StrainNotesKey = "StrainNotes";
    }
}
