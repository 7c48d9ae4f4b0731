// Stands in for Syncfusion.Maui.DataSource: a source view that really groups and sorts, with DisplayItems kept in step with the source.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Syncfusion.Maui.DataSource.Extensions;

namespace Syncfusion.Maui.DataSource
{
    public enum LiveDataUpdateMode { Default, AllowDataShaping, AllowSummaryUpdate }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
        public Func<object, object> KeySelector { get; set; }
        public IComparer<GroupResult> Comparer { get; set; }
    }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
        public IComparer<object> Comparer { get; set; }
    }

    /// <summary>The items shown: records, and group results before their records when grouped.</summary>
    public class DisplayItems : IList<object>, IList, INotifyCollectionChanged
    {
        readonly List<object> items = new();
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public int Count => items.Count;
        public object this[int index] { get => items[index]; set => throw new NotSupportedException(); }
        public bool IsReadOnly => true;
        public bool IsFixedSize => false;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public int IndexOf(object item) => items.IndexOf(item);
        public bool Contains(object item) => items.Contains(item);
        public void CopyTo(object[] array, int index) => items.CopyTo(array, index);
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        void ICollection<object>.Add(object item) => throw new NotSupportedException();
        int IList.Add(object item) => throw new NotSupportedException();
        void IList<object>.Insert(int index, object item) => throw new NotSupportedException();
        void IList.Insert(int index, object item) => throw new NotSupportedException();
        bool ICollection<object>.Remove(object item) => throw new NotSupportedException();
        void IList.Remove(object item) => throw new NotSupportedException();
        void IList<object>.RemoveAt(int index) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
        void ICollection<object>.Clear() => throw new NotSupportedException();
        void IList.Clear() => throw new NotSupportedException();

        /// <summary>Brings the list to <paramref name="next"/>, raising Add/Remove for single runs, else Reset.</summary>
        internal void Update(List<object> next, bool reset = false)
        {
            var old = items.ToList();
            items.Clear();
            items.AddRange(next);
            if (CollectionChanged == null || (!reset && old.SequenceEqual(next)))
                return;
            if (reset)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                return;
            }

            int head = 0;
            while (head < old.Count && head < next.Count && Equals(old[head], next[head])) head++;
            int tail = 0;
            while (tail < old.Count - head && tail < next.Count - head && Equals(old[old.Count - 1 - tail], next[next.Count - 1 - tail])) tail++;
            var removed = old.GetRange(head, old.Count - head - tail);
            var added = next.GetRange(head, next.Count - head - tail);
            if (removed.Count == 0)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, head));
            else if (added.Count == 0)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, head));
            else if (added.Count == 1 && removed.Count == 1)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, added[0], removed[0], head));
            else
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public class DataSource : INotifyPropertyChanged
    {
        IEnumerable source;
        int suspended;
        bool dirty;

        public DataSource()
        {
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new();
        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new();
        /// <summary>
        /// Nothing here reads this mode, and the stub never watches a record's property changes.
        /// Even AllowDataShaping therefore leaves sorting and grouping as they were until the
        /// source collection changes or Refresh runs, unlike Syncfusion, which reshapes the view on
        /// such changes.
        /// </summary>
        public LiveDataUpdateMode LiveDataUpdateMode { get; set; }
        public DisplayItems DisplayItems { get; } = new();
        public List<GroupResult> Groups { get; } = new();

        public IEnumerable Source
        {
            get => source;
            set
            {
                if (source is INotifyCollectionChanged oldSource)
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                source = value;
                if (source is INotifyCollectionChanged newSource)
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                if (suspended > 0)
                {
                    dirty = true;
                }
                else
                {
                    Build(out var next);
                    DisplayItems.Update(next, true);
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Source)));
            }
        }

        public void BeginInit() => suspended++;

        public void EndInit()
        {
            if (suspended > 0 && --suspended == 0 && dirty)
            {
                dirty = false;
                Build(out var next);
                DisplayItems.Update(next, true);
            }
        }

        public void Refresh()
        {
            if (suspended > 0)
            {
                dirty = true;
                return;
            }

            Build(out var next);
            DisplayItems.Update(next);
        }

        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset || suspended > 0)
            {
                Refresh();
                return;
            }

            Build(out var next);
            DisplayItems.Update(next, true);
        }

        object Property(object item, string name) =>
            item?.GetType().GetProperty(name)?.GetValue(item);

        void Build(out List<object> next)
        {
            var records = source == null ? new List<object>() : source.Cast<object>().ToList();
            foreach (var sort in SortDescriptors.Reverse())
                records = StableSort(records, (x, y) => sort.Comparer != null
                    ? sort.Comparer.Compare(x, y)
                    : Comparer<object>.Default.Compare(Property(x, sort.PropertyName), Property(y, sort.PropertyName)) * (sort.Direction == ListSortDirection.Descending ? -1 : 1));

            var previous = Groups.ToList();
            Groups.Clear();
            next = new List<object>();
            // This stub uses only the first group descriptor; Syncfusion nests any further
            // descriptors as sub-groups.
            var group = GroupDescriptors.FirstOrDefault();
            if (group == null)
            {
                next.AddRange(records);
                return;
            }

            var groups = new List<GroupResult>();
            foreach (var record in records)
            {
                var key = group.KeySelector != null ? group.KeySelector(record) : Property(record, group.PropertyName);
                var result = groups.FirstOrDefault(g => Equals(g.Key, key));
                if (result == null)
                {
                    // A group that stays keeps its object, so that the display items change by the records added or removed.
                    result = previous.FirstOrDefault(g => Equals(g.Key, key)) ?? new GroupResult(key);
                    result.Records.Clear();
                    groups.Add(result);
                }
                result.Records.Add(record);
            }

            var groupSort = SortDescriptors.FirstOrDefault(s => s.PropertyName == group.PropertyName && s.Comparer != null);
            if (group.Comparer != null)
                groups = StableSort(groups, group.Comparer.Compare);
            else if (groupSort != null)
                groups = StableSort(groups, (x, y) => groupSort.Comparer.Compare(x, y));

            foreach (var result in groups)
            {
                Groups.Add(result);
                next.Add(result);
                next.AddRange(result.Records);
            }
        }

        // Insertion sort that keeps equal items in their order, even with comparers that never answer 0.
        static List<T> StableSort<T>(List<T> list, Comparison<T> compare)
        {
            var sorted = new List<T>(list.Count);
            foreach (var item in list)
            {
                int index = sorted.Count;
                while (index > 0 && compare(item, sorted[index - 1]) < 0)
                    index--;
                sorted.Insert(index, item);
            }

            return sorted;
        }
    }
}

namespace Syncfusion.Maui.DataSource.Extensions
{
    /// <summary>One group: its key and its records.</summary>
    public class GroupResult
    {
        public GroupResult(object key) { Key = key; }
        public object Key { get; }
        public List<object> Records { get; } = new();
        public IEnumerable<object> Items => Records;
        public int Count => Records.Count;
        public override string ToString() => Key?.ToString();
    }
}
