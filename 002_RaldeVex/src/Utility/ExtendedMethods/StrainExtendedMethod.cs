/*
 * Turns a user's strains into preference counts and turns preferences into titled groups of
 * dashboard strains. ExtractStrainInformation tallies how often each known condition, symptom,
 * effect and strain-type term appears in the strains' text, writing into four static arrays.
 * CalculateStrainPreferenceCounter then reads those arrays into counter models, so the two calls
 * must run in that order and share state across callers. ProvideRelevantStrains walks the
 * preferences, highest count first, fetches strains for each term from ParseManager and adds each
 * non-empty result under a randomly chosen title joined with the term.
 */
using Newtonsoft.Json;
using Parse;
using System;
using System.Linq;
using RaldeVex.Services.Pages;
using elvotor;
using elvotor.Enum;
using elvotor.Model;

namespace RaldeVex.Utility.ExtendedMethods
{
    static class StrainExtendedMethod
    {
        /// <summary>
        /// Each tally array is indexed in step with its matching term array. The arrays stay null
        /// until ExtractStrainInformation first runs.
        /// </summary>
        static int[] ConditionsList;
        static int[] SymtopsList;
        static int[] EffetsList;
        static int[] StrainTypeList;

        public static IEnumerable<ParseObject> StrainDashboardList = Array.Empty<ParseObject>();

        /// <summary>
        /// Used when no preferences are given. Count is not set here, so all entries share its
        /// default value, and the stable descending sort keeps this listed order.
        /// </summary>
        static WACounterModel[] DefaultStrainPreferences =
       {
            new WACounterModel { Name = StrainTypeTerms.Hybrid, Type = "strain",  } ,
            new WACounterModel { Name = "Anxiety", Type = "conditions",  } ,
            new WACounterModel { Name = "Gastrointestinal Disorder", Type = "conditions",  } ,
            new WACounterModel { Name = StrainTypeTerms.Sativa, Type = "strain",  } ,
            new WACounterModel { Name = "Migraines", Type = "conditions",  } ,
            new WACounterModel { Name = "Cramps", Type = "symptoms",  } ,
            new WACounterModel { Name = "Depression", Type = "symptoms",  } ,
            new WACounterModel { Name = "Stress", Type = "symptoms",  } ,
            new WACounterModel { Name = StrainTypeTerms.Indica, Type = "strain",  } ,
            new WACounterModel { Name = "Energetic", Type = "effects",  } ,
            new WACounterModel { Name = "Creative", Type = "effects",  } ,
            new WACounterModel { Name = "Euphoric", Type = "effects",  } ,
            new WACounterModel { Name = "Focused", Type = "effects",  } ,
            new WACounterModel { Name = "Happy", Type = "effects",  } ,
            new WACounterModel { Name = "Relaxed", Type = "effects",  } ,
            new WACounterModel { Name = "Sleepy", Type = "effects",  } ,
            new WACounterModel { Name = "Talkative", Type = "effects",  } ,
            new WACounterModel { Name = "Uplifted", Type = "effects",  }
        };

        public static void ExtractStrainInformation(IEnumerable<StrainsModel> strains)
        {
            // Fresh zeroed arrays are made on every call, sized to their term lists, so counts
            // never carry over from an earlier run.
            ConditionsList = new int[ConditionsTermsList.ConditionArray.Length];
            SymtopsList = new int[SymptomsTermsList.SymptomArray.Length];
            EffetsList = new int[EffectsTermsList.EffectsArray.Length];
            StrainTypeList = new int[StrainTypeTermsList.StrainTypeArray.Length];

            foreach (var strain in strains)
            {
                UpdateArrayLists(ConditionsTermsList.ConditionArray, strain.conditions, ConditionsList);
                UpdateArrayLists(SymptomsTermsList.SymptomArray, strain.symptoms, SymtopsList);
                UpdateArrayLists(EffectsTermsList.EffectsArray, strain.effects, EffetsList);
                UpdateArrayLists(StrainTypeTermsList.StrainTypeArray, strain.straininfo, StrainTypeList);
            }
        }

        public static bool CalculateStrainPreferenceCounter(out List<WACounterModel> counter, out List<WACounterModel> typeCounter)
        {
            counter = new List<WACounterModel>();
            typeCounter = new List<WACounterModel>();

            counter.AddRange(UpdateArrayWaCounter(ConditionsList, ConditionsTermsList.ConditionArray, "conditions"));
            counter.AddRange(UpdateArrayWaCounter(SymtopsList, SymptomsTermsList.SymptomArray, "symptoms"));
            counter.AddRange(UpdateArrayWaCounter(EffetsList, EffectsTermsList.EffectsArray, "effects"));

            typeCounter.AddRange(UpdateArrayWaCounter(StrainTypeList, StrainTypeTermsList.StrainTypeArray, "strain"));
            return true;
        }

        /// <summary>
        /// Matching is by substring of toValuate, not by exact term. Example: terms ["Anxiety",
        /// "Stress"] and the text "Stress, Anxiety" raise both counters by one, and a null text
        /// adds nothing. The counter array must be at least as long as the term array.
        /// </summary>
        public static void UpdateArrayLists(string[] conditionsList, string toValuate, int[] counterList)
        {
            foreach (var (value, index) in conditionsList.Select((value, index) => (value, index)))
            {
                if (toValuate != null && toValuate.Contains(value))
                {
                    counterList[index]++;
                }
            }
        }

        /// <summary>
        /// Keeps only terms with a positive tally and pairs each one with its name by index.
        /// Example: counts [0, 2, 1] with names [A, B, C] give B with Count 2 and C with Count 1.
        /// </summary>
        public static List<WACounterModel> UpdateArrayWaCounter(int[] array, string[] names, string type)
        {
            return array.Select((count, index) => (count, index))
                  .Where(a => a.count > 0)
                  .Select(a => new WACounterModel { Type = type, Count = a.count, Name = names[a.index] })
                  .ToList();
        }

        public static async Task<Dictionary<string, List<StrainsModel>>> ProvideRelevantStrains(ParseManager parseManager, IEnumerable<WACounterModel> preferences = null)
        {
            if (preferences == null)
            {
                preferences = DefaultStrainPreferences;
            }

            var output = new Dictionary<string, List<StrainsModel>>();

            // Higher counts are fetched first, and a later preference that produces a key already
            // present is skipped. Types outside the four cases below are ignored.
            foreach (var preference in preferences.OrderByDescending(s => s.Count))
            {
                switch (preference.Type)
                {
                    case "conditions":
                        await GetRelevantStrains(output, parseManager.GetDashboardConditionDataASync, ConditionDashboardTitlesList.TitleArray, preference);
                        break;
                    case "symptoms":
                        await GetRelevantStrains(output, parseManager.GetDashboardSymptomDataASync, SymptomDashboardTitlesList.TitleArray, preference);
                        break;
                    case "effects":
                        await GetRelevantStrains(output, parseManager.GetDashboardEffectsDataASync, EffectsDashboardTitlesList.TitleArray, preference);
                        break;
                    case "strain":
                        // Strain types pass an empty title array because GetRelevantStrains
                        // chooses the Indica or the general strain-type titles itself.
                        await GetRelevantStrains(output, parseManager.GetDashboardStrainTypeListAsync, Array.Empty<string>(), preference, true);
                        break;
                }
            }

            return output;
        }

        public static async Task GetRelevantStrains(Dictionary<string, List<StrainsModel>> output, Func<string, Task<List<StrainsModel>>> action, string[] title, WACounterModel preference, bool isStrainType = false)
        {
            if (isStrainType)
            {
                // Indica gets its own title list; every other strain-type name, Hybrid and Sativa
                // included, uses the general list.
                title = preference.Name == StrainTypeTerms.Indica ? StrainTypeDashboardIndicaTitlesList.TitleArray : StrainTypeDashboardTitlesList.TitleArray;
            }

            var strains = await action(preference.Name);
            if (strains.Count <= 0)
            {
                return;
            }

            // Random.Next excludes its upper bound, so the index runs from 0 to the last title.
            var titleIndex = new Random().Next(0, title.Length);
            // A key that is already in the output leaves the output unchanged instead of letting
            // Add throw.
            if (output.ContainsKey(title[titleIndex] + preference.Name))
            {
                return;
            }

            output.Add(title[titleIndex] + preference.Name, strains);
        }
    }
}
