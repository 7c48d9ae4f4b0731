/*
 * Static string tables for the app's lists and dashboard headings, plus two lookups that turn a
 * symptom or effect label into a column name. The label arrays hold exactly the strings the
 * matching ParseColumnName switch accepts, so any array entry maps to a column, while any other
 * string yields null. The title arrays are phrase prefixes ending in a space, ready for a term to
 * be appended.
 */
using System;

namespace elvotor.Enum
{
    public static class CannabisUses
    {
        /// <summary>
        /// Public and not readonly, so any code can replace the array or its entries; the order
        /// here is the order callers see.
        /// </summary>
        public static string[] Values = new string[]
                {
                    "Pain and Stress Relief", // Acute/Chronic Pain and Stress Relief
                    "Sleep Improvement and Relaxation", // Insomnia and Relaxation
                    "Medical Treatment for Specific Conditions",
                    "Recreational Use and Exploration"
                };
    }

    public static class SymptomsTermsList
    {
        /// <summary>
        /// Exact, case-sensitive match on the display label: 'Eye Pressure' gives 'Eye_pressure',
        /// with spaces becoming underscores and later words lower-cased, while one-word labels come
        /// back unchanged.
        /// </summary>
        public static string ParseColumnName(string symptom)
        {
            switch (symptom)
            {
                case "Cramps":
                    return "Cramps";
                case "Depression":
                    return "Depression";
                case "Eye Pressure":
                    return "Eye_pressure";
                case "Fatigue":
                    return "Fatigue";
                case "Headaches":
                    return "Headaches";
                case "Inflammation":
                    return "Inflammation";
                case "Insomnia":
                    return "Insomnia";
                case "Lack Of Appetite":
                    return "Lack_of_appetite";
                case "Muscle Spasms":
                    return "Muscle_spasms";
                case "Nausea":
                    return "Nausea";
                case "Pain":
                    return "Pain";
                case "Spasticity":
                    return "Spasticity";
                case "Stress":
                    return "Stress";
                default:
                    // Unknown labels, different casing such as 'pain', and a null argument all
                    // fall through to here, so callers must handle a null column name.
                    return null;
            }
        }

        /// <summary>
        /// Each of the 13 entries has a case in ParseColumnName above; a label added here without a
        /// matching case would map to null.
        /// </summary>
        public static string[] SymptomArray = new string[]{

                    "Cramps",
                    "Depression",
                    "Eye Pressure",
                    "Fatigue",
                    "Headaches",
                    "Inflammation",
                    "Insomnia",
                    "Lack Of Appetite",
                    "Muscle Spasms",
                    "Nausea",
                    "Pain",
                    "Spasticity",
                    "Stress"
        };
    }

    public static class EffectsTermsList
    {
        /// <summary>
        /// Same exact-match scheme as the symptom lookup, but hyphenated labels drop the hyphen and
        /// capitalise the next word, for example 'Couch-lock' gives 'CouchLock'.
        /// </summary>
        public static string ParseColumnName(string effect)
        {
            switch (effect)
            {
                case "Aroused":
                    return "Aroused";
                case "Creative":
                    return "Creative";
                case "Energetic":
                    return "Energetic";
                case "Euphoric":
                    return "Euphoric";
                case "Focused":
                    return "Focused";
                case "Giggly":
                    return "Giggly";
                case "Happy":
                    return "Happy";
                case "Hungry":
                    return "Hungry";
                case "Relaxed":
                    return "Relaxed";
                case "Sleepy":
                    return "Sleepy";
                case "Talkative":
                    return "Talkative";
                case "Tingly":
                    return "Tingly";
                case "Uplifted":
                    return "Uplifted";
                //2.15.0 updates
                case "Alert":
                    return "Alert";
                case "Attentive":
                    return "Attentive";
                case "Balanced":
                    return "Balanced";
                case "Body-buzz":
                    return "BodyBuzz";
                case "Calming":
                    return "Calming";
                case "Cerebral":
                    return "Cerebral";
                case "Clear-headed":
                    return "ClearHeaded";
                case "Couch-lock":
                    return "CouchLock";
                case "Dreamy":
                    return "Dreamy";
                case "Long-lasting":
                    return "LongLasting";
                case "Meditative":
                    return "Meditative";
                case "Mellow":
                    return "Mellow";
                case "Motivated":
                    return "Motivated";
                case "Psychedelic":
                    return "Psychedelic";
                case "Sedative":
                    return "Sedative";
                case "Smooth":
                    return "Smooth";
                case "Social":
                    return "Social";
                case "Strong":
                    return "Strong";
                case "Trippy":
                    return "Trippy";
                default:
                    // Reached for any label not listed, including null or a label differing only
                    // in case.
                    return null;
            }
        }

        /// <summary>
        /// Holds the same 32 labels, in the same order, as the cases of ParseColumnName, so every
        /// entry resolves to a non-null column.
        /// </summary>
        public static string[] EffectsArray = new string[]{

                    "Aroused",
                    "Creative",
                    "Energetic",
                    "Euphoric",
                    "Focused",
                    "Giggly",
                    "Happy",
                    "Hungry",
                    "Relaxed",
                    "Sleepy",
                    "Talkative",
                    "Tingly",
                    "Uplifted",
                    //2.15.0 updates
                    "Alert",
                    "Attentive",
                    "Balanced",
                    "Body-buzz",
                    "Calming",
                    "Cerebral",
                    "Clear-headed",
                    "Couch-lock",
                    "Dreamy",
                    "Long-lasting",
                    "Meditative",
                    "Mellow",
                    "Motivated",
                    "Psychedelic",
                    "Sedative",
                    "Smooth",
                    "Social",
                    "Strong",
                    "Trippy"
        };
    }

    public static class ConditionDashboardTitlesList
    {
        /// <summary>
        /// Heading prefixes; the trailing space lets a condition name be appended directly, as in
        /// 'Relief for ' plus a term.
        /// </summary>
        public static string[] TitleArray = new string[]{

            "Helps with ",
            "Relief for "
        };
    }

    public static class SymptomDashboardTitlesList
    {
        /// <summary>
        /// Same two prefixes as the condition list, held in a separate array so changing one does
        /// not change the other.
        /// </summary>
        public static string[] TitleArray = new string[]{

            "Helps with ",
            "Relief for "
        };
    }

    public static class EffectsDashboardTitlesList
    {
        /// <summary>
        /// Effect heading prefixes, each ending in a space so an effect label can follow, as in 'If
        /// you want to feel ' plus 'Relaxed'.
        /// </summary>
        public static string[] TitleArray = new string[]{
            "If you want to feel ",
            "Strains to make you "
        };
    }

    public static class StrainTypeDashboardTitlesList
    {
        /// <summary>
        /// Prefixes end with the article 'a' and a space, so the strain type appended after them
        /// must suit 'a'.
        /// </summary>
        public static string[] TitleArray = new string[]{

            "If you want to try a ",
            "For people looking for a "
        };
    }

    public static class StrainTypeDashboardIndicaTitlesList
    {
        /// <summary>
        /// Same phrasings as the previous list but with 'an', for a following strain type that
        /// needs that article, such as one starting with a vowel sound.
        /// </summary>
        public static string[] TitleArray = new string[]{

            "If you want to try an ",
            "For people looking for an "
        };
    }
}
