// Stand-in for the Parse SDK's ParseQuery<T>: where-equal, contains, not-contained-in, exists, order, select, skip, limit, find and count, run against ParseServer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        readonly List<Func<ParseObject, bool>> filters = new();
        string orderBy;
        int skip;
        int limit = 100; // Parse's default page size
        string[] selected;

        internal ParseQuery(string className) => this.className = className;

        ParseQuery<T> With(Action<ParseQuery<T>> change)
        {
            var copy = new ParseQuery<T>(className) { orderBy = orderBy, skip = skip, limit = limit, selected = selected };
            copy.filters.AddRange(filters);
            change(copy);
            return copy;
        }

        static object Value(ParseObject row, string key) =>
            key == "objectId" ? row.ObjectId : row.ContainsKey(key) ? row[key] : null;

        /// <summary>
        /// Values are compared with Equals, so an array column matches only an equal list object,
        /// while Parse's equalTo on an array column matches rows whose array contains the value.
        /// </summary>
        public ParseQuery<T> WhereEqualTo(string key, object value) =>
            With(q => q.filters.Add(row => Equals(Value(row, key), value)));

        public ParseQuery<T> WhereContains(string key, string substring) =>
            With(q => q.filters.Add(row => Value(row, key) is string s && substring != null && s.Contains(substring, StringComparison.Ordinal)));

        public ParseQuery<T> WhereNotContainedIn<TIn>(string key, IEnumerable<TIn> values) =>
            With(q => q.filters.Add(row => !values.Any(v => Equals(v, Value(row, key)))));

        public ParseQuery<T> WhereExists(string key) =>
            With(q => q.filters.Add(row => Value(row, key) != null));

        public ParseQuery<T> OrderBy(string key) => With(q => q.orderBy = key);

        public ParseQuery<T> Select(string key) => With(q => q.selected = new[] { key });

        public ParseQuery<T> Skip(int count) => With(q => q.skip = count);

        public ParseQuery<T> Limit(int count) => With(q => q.limit = count);

        IEnumerable<ParseObject> Matches()
        {
            var rows = ParseServer.Rows(className).Where(row => filters.All(f => f(row)));
            if (orderBy != null)
                rows = rows.OrderBy(row => Value(row, orderBy) as IComparable, Comparer<IComparable>.Create(Compare));
            return rows;
        }

        static int Compare(IComparable a, IComparable b) =>
            a == null ? (b == null ? 0 : -1) : b == null ? 1 : a is string sa && b is string sb ? string.CompareOrdinal(sa, sb) : a.CompareTo(b);

        public Task<IEnumerable<T>> FindAsync()
        {
            ParseServer.ThrowIfOffline();
            var page = Matches().Skip(skip).Take(limit)
                .Select(row => (T)ParseServer.Copy(row, selected))
                .ToList();
            return Task.FromResult<IEnumerable<T>>(page);
        }

        public Task<int> CountAsync()
        {
            ParseServer.ThrowIfOffline();
            return Task.FromResult(Matches().Count());
        }
    }
}
