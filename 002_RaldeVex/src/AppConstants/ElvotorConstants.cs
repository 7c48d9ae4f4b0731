namespace elvotor.AppConstants
{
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

    // The Dialogflow service account; no key ships with the app.
    public class DialogFlowKeyConstant
    {
        public string Client_email { get; set; } = "";
        public string Private_key { get; set; } = "";
    }
}
