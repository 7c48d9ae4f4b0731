/*
 * A list entry with a term, its strain class and a selection flag.
 */
namespace RaldeVex.Model;

public class StrainListOption
{
    public bool IsSelected { get; set; }
    public string Term { get; set; }
    public string ClassStrain { get; set; }
}
