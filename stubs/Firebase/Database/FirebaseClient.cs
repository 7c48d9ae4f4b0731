// Stand-in for FirebaseDatabase.net (Firebase.Database): FirebaseClient over a JSON tree kept in the device's data folder (RALDEVEX_DATA).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Firebase.Database.Query;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseOptions
    {
        public Func<Task<string>> AuthTokenAsyncFactory { get; set; }
    }

    public class FirebaseObject<T>
    {
        public FirebaseObject(string key, T obj)
        {
            Key = key;
            Object = obj;
        }

        public string Key { get; }

        public T Object { get; }
    }

    public class FirebaseClient
    {
        static readonly object gate = new();

        /// <summary>
        /// The base URL is ignored; all data lives in one local JSON file.
        /// </summary>
        public FirebaseClient(string baseUrl, FirebaseOptions options = null)
        {
            Options = options ?? new FirebaseOptions();
        }

        public FirebaseOptions Options { get; }

        public ChildQuery Child(string resourceName) => new ChildQuery(this, resourceName);

        // Each request carries the signed-in user's token; the database's rules refuse requests without one.
        internal async Task<T> Request<T>(Func<JObject, T> action)
        {
            if (Microsoft.Maui.Networking.ConnectivityImplementation.Offline)
                throw new HttpRequestException("The Firebase database cannot be reached: no internet connection.");
            // Any non-empty token passes; it is never verified.
            if (Options.AuthTokenAsyncFactory != null && string.IsNullOrEmpty(await Options.AuthTokenAsyncFactory()))
                throw new HttpRequestException("Permission denied: the request has no auth token.");
            lock (gate)
            {
                var file = StoreFile();
                var root = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                var result = action(root);
                File.WriteAllText(file, root.ToString());
                return result;
            }
        }

        static string StoreFile() => Path.Combine(Microsoft.Maui.Storage.DataFolder.Path, "firebase-database.json");
    }
}
