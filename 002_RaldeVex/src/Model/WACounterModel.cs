namespace elvotor.Model;

// How often a term (condition, symptom, effect or strain type) appears among the user's strains.
public class WACounterModel
{
    public string Name { get; set; }
    public string Type { get; set; }
    public int Count { get; set; }
}
