// Stand-in for the Parse SDK's ParseClient: takes the configuration the app starts it with (see ParseServer.cs for the data).
namespace Parse
{
    public class ParseClient
    {
        public static void Initialize(Configuration configuration) { }

        public class Configuration
        {
            public string ApplicationID { get; set; }
            public string Key { get; set; }
            public string ServerURI { get; set; }
            public VersionInformation VersionInfo { get; set; }

            public class VersionInformation
            {
                public static VersionInformation Inferred { get; } = new VersionInformation();
            }
        }
    }
}
