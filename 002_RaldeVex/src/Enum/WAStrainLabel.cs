/*
 * Lowercase label strings; Strain is singular, while the other three are plural.
 */
namespace elvotor.Enum;

public static class WAStrainLabel
{
	public const string Condition = "conditions";
	public const string Symptom = "symptoms";
	public const string Effect = "effects";
	public const string Strain = "strain";
}
