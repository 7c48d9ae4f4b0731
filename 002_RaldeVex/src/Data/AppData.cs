/*
 * Shares a parse manager, a Firebase helper and three local databases app-wide through static
 * members. Each database is opened on the first read of its property, at a path from FileHelper,
 * and that instance is reused afterwards.
 */
using Microsoft.Maui.Storage;
using elvotor.Helpers;
using RaldeVex;

namespace elvotor.Data
{
    public class AppData
    {
        /// <summary>
        /// No initializer, so it stays null until some other code assigns it.
        /// </summary>
        public static ParseManager parseManager { get; set; }

        /// <summary>
        /// Created as soon as the class is initialised, unlike the databases, which open on first
        /// use.
        /// </summary>
        public static FirebaseHelper firebaseHelper = new FirebaseHelper();

        private static EssentialOilsDatabase database;

        private static NotesDatabase notesdatabase;

        private static StrainRatingDatabase strainratingdatabase;

        public static EssentialOilsDatabase Database
        {
            get
            {
                if (database == null)
                {
                    // Each store uses its own file name, so the three databases keep separate
                    // files.
                    database = new EssentialOilsDatabase(new FileHelper().GetLocalFilePath("savedstrainDB.db3"));
                }
                return database;
            }
        } //end Database()

        public static NotesDatabase NotesDB
        {
            get
            {
                if (notesdatabase == null)
                {
                    notesdatabase = new NotesDatabase(new FileHelper().GetLocalFilePath("savednotesDB.db3"));
                }
                return notesdatabase;
            }
        }


        public static StrainRatingDatabase StrainRateDB
        {
            get
            {
                if (strainratingdatabase == null)
                {
                    strainratingdatabase = new StrainRatingDatabase(new FileHelper().GetLocalFilePath("savedratingsDB.db3"));
                }
                return strainratingdatabase;
            }
        }

    } //END CLASS
}
