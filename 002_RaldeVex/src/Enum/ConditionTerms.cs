/*
 * Holds display strings for medical conditions as compile-time constants, one for each member of
 * the Conditions enum and in the same order. Because they are const, their values are copied into
 * any assembly that uses them, so changing one takes effect there only after it is recompiled.
 */
namespace elvotor.Enum;

public static class ConditionTerms
{
	public const string Add_adhd = "ADD/ADHD";
	/// <summary>
	/// The apostrophe means this text can't be produced from the enum name alzheimers by changing
	/// case alone.
	/// </summary>
	public const string Alzheimers = "Alzheimer's";
	public const string Anorexia = "Anorexia";
	public const string Anxiety = "Anxiety";
	public const string Arthritis = "Arthritis";
	public const string Asthma = "Asthma";
	public const string Bipolar_disorder = "Bipolar Disorder";
	public const string Cancer = "Cancer";
	public const string Crohns_disease = "Crohn's Disease";
	public const string Epilepsy = "Epilepsy";
	public const string Fibromyalgia = "Fibromyalgia";
	public const string Gastrointestinal_disorder = "Gastrointestinal Disorder";
	public const string Glaucoma = "Glaucoma";
	public const string Hypertension = "Hypertension";
	public const string Migraines = "Migraines";
	public const string Multiple_sclerosis = "Multiple Sclerosis";
	public const string Muscular_dystrophy = "Muscular Dystrophy";
	/// <summary>
	/// The text is fully uppercase, unlike the lowercase enum name pms.
	/// </summary>
	public const string Pms = "PMS";
	public const string Ptsd = "PTSD";
	public const string Phantom_limb_pain = "Phantom Limb Pain";
	public const string Spinal_cord_injury = "Spinal Cord Injury";
	public const string Tinnitus = "Tinnitus";
	public const string Hiv = "HIV";
};
