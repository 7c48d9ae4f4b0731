using System.Collections.ObjectModel;

namespace elvotor.Model;

// A group of items under a key, for grouped lists (A–Z headers).
public class Grouping<K, T> : ObservableCollection<T>
{
    public K Key { get; private set; }

    public Grouping(IGrouping<K, T> group) : base(group)
    {
        Key = group.Key;
    }
}
