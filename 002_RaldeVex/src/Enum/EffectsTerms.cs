/*
 * Holds display strings for effects as constants. The first thirteen, Aroused to Uplifted, follow
 * the order of the Effects members from aroused to uplifted. The rest, from Alert onward, are in
 * alphabetical order and have no Effects member with the same name.
 */
namespace elvotor.Enum;

public static class EffectsTerms
{
	public const string Aroused = "Aroused";
	public const string Creative = "Creative";
	public const string Energetic = "Energetic";
	public const string Euphoric = "Euphoric";
	public const string Focused = "Focused";
	public const string Giggly = "Giggly";
	public const string Happy = "Happy";
	public const string Hungry = "Hungry";
	public const string Relaxed = "Relaxed";
	public const string Sleepy = "Sleepy";
	public const string Talkative = "Talkative";
	public const string Tingly = "Tingly";
	public const string Uplifted = "Uplifted";
	/// <summary>
	/// From here to the end, no constant can be reached from an Effects member by its name.
	/// </summary>
	public const string Alert = "Alert";
	public const string Attentive = "Attentive";
	public const string Balanced = "Balanced";
	/// <summary>
	/// Multi-word terms here use hyphens, whereas ConditionTerms and SymptomTerms use spaces, so
	/// Body-buzz has to be matched with its hyphen.
	/// </summary>
	public const string BodyBuzz = "Body-buzz";
	public const string Calming = "Calming";
	public const string Cerebral = "Cerebral";
	public const string ClearHeaded = "Clear-headed";
	public const string CouchLock = "Couch-lock";
	public const string Dreamy = "Dreamy";
	public const string LongLasting = "Long-lasting";
	public const string Meditative = "Meditative";
	public const string Mellow = "Mellow";
	public const string Motivated = "Motivated";
	public const string Psychedelic = "Psychedelic";
	public const string Sedative = "Sedative";
	public const string Smooth = "Smooth";
	public const string Social = "Social";
	public const string Strong = "Strong";
	public const string Trippy = "Trippy";
}
