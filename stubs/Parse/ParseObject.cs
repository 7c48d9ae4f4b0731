// Stand-in for the Parse SDK's ParseObject: one row of a class, read by column name.
using System;
using System.Collections.Generic;

namespace Parse
{
    /// <summary>
    /// Holds one row's columns; a missing column throws KeyNotFoundException, and Get converts
    /// through Convert.ChangeType.
    /// </summary>
    public class ParseObject
    {
        readonly IDictionary<string, object> data;

        internal ParseObject(string className, string objectId, IDictionary<string, object> data)
        {
            ClassName = className;
            ObjectId = objectId;
            this.data = data;
        }

        public string ClassName { get; }

        public string ObjectId { get; }

        public object this[string key] => data.TryGetValue(key, out var value)
            ? value
            : throw new KeyNotFoundException($"Key {key} not found in {ClassName}.");

        internal IEnumerable<string> Keys => data.Keys;

        public bool ContainsKey(string key) => data.ContainsKey(key);

        public T Get<T>(string key) => (T)Convert.ChangeType(this[key], typeof(T));

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);
    }
}
