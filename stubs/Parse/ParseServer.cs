// Stand-in for the Parse server the app reads: the classes of strains.json (embedded), and its views that repeat a class's rows or some of their columns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Parse
{
    /// <summary>
    /// Serves the embedded strains.json, loaded at the first Rows call: row 3 of class C gets id
    /// "C-0003", and a view copies its source class's rows under its own name, keeping only its
    /// listed keys, or all keys when none are listed.
    /// </summary>
    static class ParseServer
    {
        static Dictionary<string, List<ParseObject>> classes;

        internal static void ThrowIfOffline()
        {
            if (Microsoft.Maui.Networking.ConnectivityImplementation.Offline)
                throw new HttpRequestException("The Parse server cannot be reached: no internet connection.");
        }

        internal static IEnumerable<ParseObject> Rows(string className)
        {
            classes ??= Load();
            return classes.TryGetValue(className, out var rows) ? rows : Enumerable.Empty<ParseObject>();
        }

        internal static ParseObject Copy(ParseObject row, string[] keys, string className = null)
        {
            var data = new Dictionary<string, object>();
            foreach (var key in keys ?? row.Keys)
                if (row.ContainsKey(key))
                    data[key] = row[key];
            return new ParseObject(className ?? row.ClassName, row.ObjectId, data);
        }

        static Dictionary<string, List<ParseObject>> Load()
        {
            using var stream = typeof(ParseServer).Assembly.GetManifestResourceStream("Parse.strains.json")!;
            using var reader = new System.IO.StreamReader(stream);
            var json = JObject.Parse(reader.ReadToEnd());
            var result = new Dictionary<string, List<ParseObject>>();
            foreach (var cls in ((JObject)json["classes"]).Properties())
                result[cls.Name] = ((JArray)cls.Value).Select((row, i) =>
                    new ParseObject(cls.Name, $"{cls.Name}-{i:D4}", (Dictionary<string, object>)ToValue(row))).ToList();
            foreach (var view in ((JObject)json["views"]).Properties())
            {
                var keys = view.Value["keys"]?.ToObject<string[]>();
                result[view.Name] = result[(string)view.Value["from"]]
                    .Select(row => Copy(row, keys, view.Name))
                    .ToList();
            }
            return result;
        }

        static object ToValue(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value)),
            JArray a => a.Select(ToValue).ToList(),
            JValue v when v.Type == JTokenType.Integer => v.ToObject<long>(),
            JValue v => v.Value,
            _ => null
        };
    }
}
