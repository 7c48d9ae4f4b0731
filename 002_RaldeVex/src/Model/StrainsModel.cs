/*
 * A plain data class that SQLite-net maps to a table, reading and writing each public get/set
 * property as a column of the same name.
 */
using SQLite;

namespace elvotor;

// A strain as Parse, Firebase and the device's databases hold it; a note or a rating is a strain with its Notes or ratingscore.
public class StrainsModel
{
    /// <summary>
    /// SQLite assigns ID on insert, so it is 0 on an unsaved instance.
    /// </summary>
    [PrimaryKey, AutoIncrement]
    public int ID { get; set; }

    public string Shortname { get; set; }
    public string Shortnameraw { get; set; }
    public string name2 { get; set; }
    public string image { get; set; }
    public int version { get; set; }
    public string StrainType { get; set; }
    public string straininfo { get; set; }
    public string generalInfo { get; set; }
    public string descriptionsource { get; set; }
    public string seedinfo { get; set; }
    public string description1 { get; set; }
    public string description2 { get; set; }
    public string description3 { get; set; }
    public string description4 { get; set; }
    public string description5 { get; set; }
    public string description6 { get; set; }
    public string description7 { get; set; }
    public string description8 { get; set; }
    public string description9 { get; set; }
    public string conditions { get; set; }
    public string symptoms { get; set; }
    public string effects { get; set; }
    public string flavors { get; set; }
    /// <summary>
    /// These flags are strings, not bools, and are read as text.
    /// </summary>
    public string conditionsisvisible { get; set; }
    public string symptomsisvisible { get; set; }
    public string effectsisvisible { get; set; }
    public string flavorsisvisible { get; set; }
    public string Notes { get; set; }
    public string Group { get; set; }
    /// <summary>
    /// ratingavailable marks whether ratingscore holds a real rating, since 0 is also the default.
    /// </summary>
    public double ratingscore { get; set; }
    public bool ratingavailable { get; set; }
    /// <summary>
    /// Nullable, so null means no creation date was set.
    /// </summary>
    public DateTime? DateCreated { get; set; }
}
