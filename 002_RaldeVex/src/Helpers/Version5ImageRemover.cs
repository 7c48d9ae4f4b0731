namespace elvotor.Helpers
{
    public static class Version5ImageRemover
    {
        // Version 5 strains carry no usable picture: their image is cleared so the lists show the default icon.
        public static List<StrainsModel> StrainVersion5ImageRemover(IEnumerable<StrainsModel> strains)
        {
            // Materialized once so the cleared images are on the returned objects; they are
            // changed in place, not copied.
            var list = strains.ToList();
            foreach (var strain in list.Where(s => s.version == 5))
            {
                strain.image = null;
            }
            return list;
        }
    }
}
