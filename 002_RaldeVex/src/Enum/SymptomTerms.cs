/*
 * Holds symptom display strings as constants, one for each Symptoms enum member and in the same
 * order.
 */
namespace elvotor.Enum;

public static class SymptomTerms
{
	public const string Cramps = "Cramps";
	public const string Depression = "Depression";
	public const string Eye_pressure = "Eye Pressure";
	public const string Fatigue = "Fatigue";
	public const string Headaches = "Headaches";
	public const string Inflammation = "Inflammation";
	public const string Insomnia = "Insomnia";
	/// <summary>
	/// "Of" is capitalised too, so every word of this term starts with a capital letter.
	/// </summary>
	public const string Lack_of_appetite = "Lack Of Appetite";
	public const string Muscle_spasms = "Muscle Spasms";
	public const string Nausea = "Nausea";
	public const string Pain = "Pain";
	public const string Spasticity = "Spasticity";
	public const string Stress = "Stress";
}
