namespace elvotor.Converters
{
    public static class ListMatching
    {
        // The strains found in every filter's list (matched by name2), in the order of the first list.
        public static List<StrainsModel> ListStrainMatches(Dictionary<string, List<StrainsModel>> filterLists)
        {
            if (filterLists == null || filterLists.Count == 0)
            {
                return new List<StrainsModel>();
            }

            // Null lists count as empty, so a null list anywhere makes the result empty. "First
            // list" means the first in the dictionary's enumeration order. Duplicates by name2 in
            // it keep only the first.
            var lists = filterLists.Values.Select(l => l ?? new List<StrainsModel>()).ToList();
            return lists[0]
                .Where(s => lists.Skip(1).All(l => l.Any(o => o.name2 == s.name2)))
                .GroupBy(s => s.name2)
                .Select(g => g.First())
                .ToList();
        }
    }
}
