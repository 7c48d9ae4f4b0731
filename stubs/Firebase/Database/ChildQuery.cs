// Stand-in for FirebaseDatabase.net's queries (Firebase.Database.Query): Child, OnceAsync, PostAsync with push keys, DeleteAsync on a path of the JSON tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database.Query
{
    public class ChildQuery
    {
        readonly FirebaseClient client;
        readonly string[] path;

        internal ChildQuery(FirebaseClient client, params string[] path)
        {
            this.client = client;
            this.path = path;
        }

        public ChildQuery Child(string resourceName) => new ChildQuery(client, path.Append(resourceName).ToArray());

        JObject Node(JObject root, bool create)
        {
            var node = root;
            foreach (var name in path)
            {
                if (node[name] is not JObject next)
                {
                    if (!create) return null;
                    node[name] = next = new JObject();
                }
                node = next;
            }
            return node;
        }

        /// <summary>
        /// Reads the local JSON file rather than a server; a missing node gives an empty list, and
        /// children come sorted by key in ordinal order.
        /// </summary>
        public Task<IReadOnlyCollection<FirebaseObject<T>>> OnceAsync<T>() =>
            client.Request<IReadOnlyCollection<FirebaseObject<T>>>(root =>
                (Node(root, false)?.Properties() ?? Enumerable.Empty<JProperty>())
                    .OrderBy(p => p.Name, StringComparer.Ordinal)
                    .Select(p => new FirebaseObject<T>(p.Name, p.Value.ToObject<T>()))
                    .ToList());

        /// <summary>
        /// generateKeyOffline is ignored; the key always comes from PushKey here.
        /// </summary>
        public Task<FirebaseObject<T>> PostAsync<T>(T obj, bool generateKeyOffline = true) =>
            client.Request(root =>
            {
                var key = PushKey();
                Node(root, true)[key] = JToken.FromObject(obj);
                return new FirebaseObject<T>(key, obj);
            });

        public Task DeleteAsync() =>
            client.Request(root =>
            {
                var parents = new List<JObject> { root };
                for (var i = 0; i < path.Length - 1 && parents[^1][path[i]] is JObject next; i++)
                    parents.Add(next);
                if (parents.Count == path.Length)
                    parents[^1].Remove(path[^1]);
                // The database keeps no empty nodes.
                for (var i = parents.Count - 1; i > 0 && !parents[i].HasValues; i--)
                    parents[i - 1].Remove(path[i - 1]);
                return true;
            });

        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        static long lastTime;
        static readonly int[] lastRandom = new int[12];

        // A push key: 8 characters of time then 12 random ones, counted up within one millisecond, so keys sort in the order they were made.
        static string PushKey()
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (now != lastTime)
                for (var i = 0; i < 12; i++) lastRandom[i] = RandomNumberGenerator.GetInt32(64);
            else
                for (var i = 11; i >= 0 && ++lastRandom[i] == 64; i--) lastRandom[i] = 0;
            lastTime = now;
            var chars = new char[20];
            for (var i = 7; i >= 0; i--, now /= 64)
                chars[i] = PushChars[(int)(now % 64)];
            for (var i = 0; i < 12; i++)
                chars[8 + i] = PushChars[lastRandom[i]];
            return new string(chars);
        }
    }
}
