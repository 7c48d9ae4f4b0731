/*
 * Builds the dashboard's grouped strain recommendations from a tally of terms found in the user's
 * saved strains. CalculateSuggestedStrains reads a JSON preference list stored in device
 * Preferences under "StrainPreferences". When that list is absent, it first fetches saved strains
 * from Firebase, tallies their conditions, symptoms, effects and strain types through
 * ExtractStrainInformation and CalculateStrainPreferenceCounter, and stores the result. The tally
 * lives in shared static arrays and lists, so ExtractStrainInformation must run before
 * CalculateStrainPreferenceCounter, and AddStrainProperty and SubtractStrainProperty adjust the
 * stored counts incrementally. Each preference then becomes a titled section of Parse query
 * results, and the class also caches one strain of the day per calendar date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Parse;
using elvotor;
using elvotor.Helpers;
using elvotor.Model;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Pages;
using RaldeVex.Utility;
using Enum = elvotor.Enum;
using Preferences = Microsoft.Maui.Storage.Preferences;

namespace RaldeVex.Helpers
{
    public class DashboardRecommendation
    {
        public static Dictionary<string, List<StrainsModel>> CurrentRecommendedStrains { get; set; }

        private static readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
        private static readonly ParseManager _parseManager = ServiceCollectionUtility.Resolve<ParseManager>();
        private static readonly DashboardService _dashboardService = ServiceCollectionUtility.Resolve<DashboardService>();

        /// <summary>
        /// Deserialization errors are written to the console and marked handled, so a malformed
        /// member is skipped instead of throwing and reaches callers as a default or missing value.
        /// </summary>
        static JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            Error = (sender, args) =>
            {
                Console.WriteLine(args.ErrorContext.Error.Message);
                args.ErrorContext.Handled = true;
            }
        };

        /// <summary>
        /// Fallback preference list used when the user's tally has fewer than four entries. Every
        /// entry leaves Count at its default of 0, so the stable descending sort in
        /// ProvideRelevantStrains keeps this declared order, and that order sets the order of the
        /// sections.
        /// </summary>
        public static WACounterModel[] DefaultStrainPreferences =
        {
            //StrainType
            new WACounterModel{Name = Enum.StrainTypeTerms.Hybrid, Type = "strain"},
            //Conditions
            new WACounterModel{Name = "Anxiety", Type = "conditions"},
            new WACounterModel{Name = "Gastrointestinal Disorder", Type = "conditions"},
            new WACounterModel{Name = Enum.StrainTypeTerms.Sativa, Type = "strain"},
            new WACounterModel{Name = "Migraines", Type = "conditions"},
            //Symptoms
            new WACounterModel{Name = "Cramps", Type = "symptoms"},
            new WACounterModel{Name = "Depression", Type = "symptoms"},
            new WACounterModel{Name = "Stress", Type = "symptoms"},
            //StrainType
            new WACounterModel{Name = Enum.StrainTypeTerms.Indica, Type = "strain"},

            //Effects
            new WACounterModel{Name = "Energetic", Type = "effects"},
            new WACounterModel{Name = "Creative", Type = "effects"},
            new WACounterModel{Name = "Euphoric", Type = "effects"},
            new WACounterModel{Name = "Focused", Type = "effects"},
            new WACounterModel{Name = "Happy", Type = "effects"},
            new WACounterModel{Name = "Relaxed", Type = "effects"},
            new WACounterModel{Name = "Sleepy", Type = "effects"},
            new WACounterModel{Name = "Talkative", Type = "effects"},
            new WACounterModel{Name = "Uplifted", Type = "effects"},
        };

        /// <summary>
        /// Chooses where recommendations come from. The first branch runs only while no preference
        /// list is stored yet: it computes one from the Firebase saved strains and then reads it
        /// back. If CalculatePreferences returned false, nothing was stored, so the "[]" default
        /// gives an empty list and the default sections are used.
        /// </summary>
        public static async Task<Dictionary<string, List<StrainsModel>>> CalculateSuggestedStrains()
        {
            Dictionary<string, List<StrainsModel>> strains = new Dictionary<string, List<StrainsModel>>();
            if (!Preferences.ContainsKey("StrainPreferences"))
            {
                //NOT SET
                var savedStrains = await _firebaseService.GetStrainsAsync();
                if (savedStrains != null && savedStrains.Any())
                {
                    await CalculatePreferences(savedStrains);
                    List<WACounterModel> savedPreferences = JsonConvert.DeserializeObject<List<WACounterModel>>(Preferences.Get("StrainPreferences", "[]"), _settings);
                    // Four entries is the minimum for tailored sections. For example, a tally of
                    // only Anxiety, Stress and Hybrid (3 entries) falls back to the default list.
                    if (savedPreferences.Any() && savedPreferences.Count >= 4)
                    {
                        strains = await ProvideRelevantStrains(savedPreferences);
                    }
                    else
                    {
                        //Not enough info or info is empty literally not in database
                        strains = await ProvideArbitraryStrains();
                    }
                }
                else
                {
                    //no strains saved
                    strains = await ProvideArbitraryStrains();
                }
            }
            else
            {
                List<WACounterModel> savedPreferences = JsonConvert.DeserializeObject<List<WACounterModel>>(Preferences.Get("StrainPreferences", null), _settings);

                if (savedPreferences.Any() && savedPreferences.Count >= 4)
                {
                    strains = await ProvideRelevantStrains(savedPreferences);
                }
                else
                {
                    strains = await ProvideArbitraryStrains();
                }
            }

            // Each call replaces the dashboard service's previous set of sections with this
            // result.
            _dashboardService.CurrentRecommendedStrains = strains;
            return strains;
        }

        /// <summary>
        /// Turns each preference into at most one dashboard section. The key is a randomly chosen
        /// title prefix plus the preference name. Parse is queried once per preference, one query
        /// at a time, in descending count order. A preference with an unrecognised Type is skipped,
        /// and a query that returns no strains adds no section.
        /// </summary>
        private static async Task<Dictionary<string, List<StrainsModel>>> ProvideRelevantStrains(List<WACounterModel> savedPreferences)
        {
            Dictionary<string, List<StrainsModel>> strains = new Dictionary<string, List<StrainsModel>>();
            //sorts all stains in current stored preferences to be in Descending order
            savedPreferences = savedPreferences.OrderByDescending(x => x.Count).ToList();

            StrainDashboardList = new ParseObject[0];
            foreach (var preference in savedPreferences)
            {
                switch (preference.Type)
                {
                    case "conditions":
                        var conditionParseData = await _parseManager.GetDashboardConditionDataASync(preference.Name);
                        // A new Random picks the title for each preference. Next's upper bound is
                        // exclusive, so the index always falls inside TitleArray. The pick happens
                        // even when the query returns nothing.
                        var conditionRandomIndex = new Random().Next(0, Enum.ConditionDashboardTitlesList.TitleArray.Length);
                        if (conditionParseData.Any())
                        {
                            // TryAdd keeps the first section when two preferences produce the same
                            // key, for example the same random title with the same name. A later
                            // duplicate is dropped rather than throwing.
                            strains.TryAdd(Enum.ConditionDashboardTitlesList.TitleArray[conditionRandomIndex] + preference.Name, conditionParseData);
                        }

                        break;
                    case "symptoms":
                        var symptomParseData = await _parseManager.GetDashboardSymptomDataASync(preference.Name);
                        var symptomRandomIndex = new Random().Next(0, Enum.SymptomDashboardTitlesList.TitleArray.Length);
                        if (symptomParseData.Any())
                        {
                            strains.TryAdd(Enum.SymptomDashboardTitlesList.TitleArray[symptomRandomIndex] + preference.Name, symptomParseData);
                        }
                        break;
                    case "effects":
                        var effectParseData = await _parseManager.GetDashboardEffectsDataASync(preference.Name);
                        var effectRandomIndex = new Random().Next(0, Enum.EffectsDashboardTitlesList.TitleArray.Length);
                        if (effectParseData.Any())
                        {
                            strains.TryAdd(Enum.EffectsDashboardTitlesList.TitleArray[effectRandomIndex] + preference.Name, effectParseData);
                        }

                        break;
                    case "strain":
                        var strainParseData = await _parseManager.GetDashboardStrainTypeListAsync(preference.Name);

                        string[] strainSelector = Array.Empty<string>();
                        // Indica has its own title set. Every other strain-type name, such as
                        // Sativa or Hybrid, uses the general strain-type titles.
                        if (preference.Name == Enum.StrainTypeTerms.Indica)
                        {
                            strainSelector = Enum.StrainTypeDashboardIndicaTitlesList.TitleArray;
                        }
                        else
                        {
                            strainSelector = Enum.StrainTypeDashboardTitlesList.TitleArray;
                        }

                        var strainRandomIndex = new Random().Next(0, strainSelector.Length);
                        if (strainParseData.Any())
                        {
                            strains.TryAdd(strainSelector[strainRandomIndex] + preference.Name, strainParseData);
                        }
                        break;
                }
            }
            return strains;
        }

        private static async Task<Dictionary<string, List<StrainsModel>>> ProvideArbitraryStrains()
        {
            // Sends the default list through the same path, so default sections get the same
            // querying and random titles as tailored ones.
            return await ProvideRelevantStrains(DefaultStrainPreferences.ToList());
        }

        #region //Strain Related Methods


        /// <summary>
        /// Returns the cached strain of the day unless its DateCreated falls on an earlier local
        /// date than today, in which case a new one is fetched and saved. For example, a strain
        /// saved yesterday at 23:59 is replaced on the first call after midnight, while every later
        /// call that day returns the cached one.
        /// </summary>
        public static async Task<StrainsModel> SetStrainOfDay()
        {
            StrainsModel strainOfDay;

            if (StrainOfDayManager.ContainsStrainofDay())
            {
                var savedStrainofDay = JsonConvert.DeserializeObject<StrainsModel>(StrainOfDayManager.GetStrainofDay(), _settings);
                if (DateTime.Now.Date > savedStrainofDay.DateCreated.Value.Date)
                {
                    //its a new day, save new strain of day
                    strainOfDay = await SaveNewStrainOfDay();
                }
                else strainOfDay = savedStrainofDay;
            }
            else
            {
                //nothing is saved save the strain of the day
                strainOfDay = await SaveNewStrainOfDay();
            }

            return strainOfDay;
        }

        /// <summary>
        /// Fetches from Parse and overwrites the cached value. The saved object's DateCreated is
        /// what SetStrainOfDay compares against on later calls.
        /// </summary>
        private static async Task<StrainsModel> SaveNewStrainOfDay()
        {
            //fetch new value from the database
            var strainofDay = await _parseManager.GetStrainOfDayAsync();
            //save into preferences
            StrainOfDayManager.SaveStrainofDay(strainofDay);
            return strainofDay;

        }

        /// <summary>
        /// Rebuilds and stores the full preference list from scratch. Strains rated 3 or above are
        /// counted, and unrated ones (score 0) are kept too; ratings 1 and 2 are excluded. The
        /// method returns false without touching Preferences when nothing remains, for example when
        /// every strain is rated 2.
        /// </summary>
        public static async Task<bool> CalculatePreferences(List<StrainsModel> savedStrains)
        {
            //below 3 in rating, should not consider those.
            List<StrainsModel> fsavedstrains = new List<StrainsModel>();
            foreach (var strain in savedStrains)
            {
                if (strain.ratingscore >= 3 || strain.ratingscore == 0)
                    fsavedstrains.Add(strain);
            }

            if (!fsavedstrains.Any())
            {
                return false;
            }

            ExtractStrainInformation(fsavedstrains);

            var calculatedcounterfinished = CalculateStrainPreferenceCounter();

            while (!calculatedcounterfinished)
            {
                await Task.Delay(10);
            }

            //Converting to List because its easier to sort
            StrainPreferenceList = SortedCounter.Concat(SortedStrainTypeCounter).ToList();

            // Conditions, symptoms and effects come first, then strain types, each in term-array
            // order. The list is sorted by count only when ProvideRelevantStrains reads it.
            Preferences.Set("StrainPreferences", JsonConvert.SerializeObject(StrainPreferenceList));
            return true;
        }

        /// <summary>
        /// Merges the tally for newly added strains into the stored list. An existing name goes up
        /// by exactly one, whatever its new tally, while a new name is appended with its tally
        /// count. For example, stored Relaxed=3 plus two new strains both tagged Relaxed gives
        /// Relaxed=4, but a new name tagged on both is added with Count 2. No rating filter is
        /// applied here.
        /// </summary>
        public static bool AddStrainProperty(List<StrainsModel> strains)
        {
            ExtractStrainInformation(strains);
            CalculateStrainPreferenceCounter();
            StrainPreferenceList = JsonConvert.DeserializeObject<List<WACounterModel>>(Preferences.Get("StrainPreferences", "[]"), _settings);
            var counters = SortedCounter.Concat(SortedStrainTypeCounter).ToList();
            for (int i = 0; i < counters.Count; i++)
            {
                // Entries are matched by Name alone; Type is not compared.
                var index = StrainPreferenceList.FindIndex(x => x.Name == counters[i].Name);
                if (index >= 0)
                    StrainPreferenceList[index].Count = StrainPreferenceList[index].Count + 1;
                else
                    StrainPreferenceList.Add(counters[i]); // added new array element
            }

            Preferences.Set("StrainPreferences", JsonConvert.SerializeObject(StrainPreferenceList));

            return true;
        }
        /// <summary>
        /// Reverses AddStrainProperty for removed strains. Each name in the new tally loses one
        /// count, and an entry whose count is 1 or less is removed. Names that are not stored are
        /// ignored. Any exception is swallowed before Preferences is written, so the stored list
        /// stays as it was, and the method returns true either way.
        /// </summary>
        public static bool SubtractStrainProperty(List<StrainsModel> strains)
        {
            try
            {
                ExtractStrainInformation(strains);
                CalculateStrainPreferenceCounter();
                // When the key is missing, null is passed to the deserializer, which throws; the
                // catch below absorbs that.
                StrainPreferenceList = JsonConvert.DeserializeObject<List<WACounterModel>>(Preferences.Get("StrainPreferences", null), _settings);
                foreach (var strain in SortedCounter.Concat(SortedStrainTypeCounter))
                {
                    var index = StrainPreferenceList.FindIndex(x => x.Name == strain.Name);
                    if (index >= 0)
                    {
                        if (StrainPreferenceList[index].Count > 1)
                        {
                            StrainPreferenceList[index].Count = StrainPreferenceList[index].Count - 1;
                        }
                        else
                        {
                            StrainPreferenceList.Remove(StrainPreferenceList[index]);
                        }
                    }
                }

                Preferences.Set("StrainPreferences", JsonConvert.SerializeObject(StrainPreferenceList));
            }
            catch (Exception)
            {
            }

            return true;
        }
        /// <summary>
        /// Type tags written into WACounterModel.Type. They must match the case labels in
        /// ProvideRelevantStrains for a preference to produce a section.
        /// </summary>
        public static string Condition = "conditions";
        public static string Symptom = "symptoms";
        public static string Effect = "effects";
        public static string StrainType = "strain";

        /// <summary>
        /// Counters kept in parallel with the matching Enum term arrays: slot i counts the strains
        /// that mention term i. This shared static state is reset by InitializeVariables.
        /// </summary>
        static int[] Conditionslist { get; set; }
        static int[] Symptomslist { get; set; }
        static int[] Effectslist { get; set; }
        static int[] Straintypelist { get; set; }

        /// <summary>
        /// Output of the last CalculateStrainPreferenceCounter run, in term-array order rather than
        /// by count. Strain types are kept apart from conditions, symptoms and effects.
        /// </summary>
        public static List<WACounterModel> SortedCounter { get; set; }
        public static List<WACounterModel> SortedStrainTypeCounter { get; set; }
        public static List<WACounterModel> StrainPreferenceList { get; set; }
        public static IEnumerable<ParseObject> StrainDashboardList { get; set; }

        #endregion

        #region //For Loop Methods
        /// <summary>
        /// Resets all counters and then tallies each strain, so the counts reflect only the list
        /// passed in. It must run before CalculateStrainPreferenceCounter, which reads the arrays
        /// filled here.
        /// </summary>
        public static bool ExtractStrainInformation(List<StrainsModel> strains)
        {
            InitializeVariables();
            foreach (var strain in strains)
            {
                ForLoopExtraction(strain);
            }
            return true;
        }

        /// <summary>
        /// Turns each non-zero counter into a WACounterModel named from the term array at the same
        /// index, leaving out zero counts. For example, Effectslist = [0, 2, ...] yields one
        /// effects entry for EffectsArray[1] with Count 2. Strain types go into their own list.
        /// </summary>
        public static bool CalculateStrainPreferenceCounter()
        {
            List<WACounterModel> sortedcountrlist = new List<WACounterModel>();
            List<WACounterModel> sortedStraintypecountrlist = new List<WACounterModel>();

            for (int i = 0; i < Conditionslist.Length; i++)
            {
                if (Conditionslist[i] > 0)
                {
                    WACounterModel counter = new WACounterModel();
                    counter.Name = Enum.ConditionsTermsList.ConditionArray[i];
                    counter.Count = Conditionslist[i];
                    counter.Type = Condition;
                    sortedcountrlist.Add(counter);
                }
            }

            //Symptomslist
            for (int i = 0; i < Symptomslist.Length; i++)
            {
                if (Symptomslist[i] > 0)
                {
                    WACounterModel counter = new WACounterModel();
                    counter.Name = Enum.SymptomsTermsList.SymptomArray[i];
                    counter.Count = Symptomslist[i];
                    counter.Type = Symptom;
                    sortedcountrlist.Add(counter);
                }
            }

            //Effectslist
            for (int i = 0; i < Effectslist.Length; i++)
            {
                if (Effectslist[i] > 0)
                {
                    WACounterModel counter = new WACounterModel();
                    counter.Name = Enum.EffectsTermsList.EffectsArray[i];
                    counter.Count = Effectslist[i];
                    counter.Type = Effect;
                    sortedcountrlist.Add(counter);
                }
            }

            //Straintypelist
            for (int i = 0; i < Straintypelist.Length; i++)
            {
                if (Straintypelist[i] > 0)
                {
                    WACounterModel counter = new WACounterModel();
                    counter.Name = Enum.StrainTypeTermsList.StrainTypeArray[i];
                    counter.Count = Straintypelist[i];
                    counter.Type = StrainType;
                    sortedStraintypecountrlist.Add(counter);
                }
            }

            SortedCounter = sortedcountrlist;
            SortedStrainTypeCounter = sortedStraintypecountrlist;


            return true;
        }

        /// <summary>
        /// Each check is a presence test, so a term adds at most one per strain. A category that is
        /// null is skipped.
        /// </summary>
        private static bool ForLoopExtraction(StrainsModel strain)
        {
            for (int i = 0; i < Enum.ConditionsTermsList.ConditionArray.Length; i++)
            {
                if (strain.conditions != null && strain.conditions.Contains(Enum.ConditionsTermsList.ConditionArray[i]))
                {
                    Conditionslist[i] = Conditionslist[i] + 1;
                }
            }

            for (int i = 0; i < Enum.SymptomsTermsList.SymptomArray.Length; i++)
            {
                if (strain.symptoms != null && strain.symptoms.Contains(Enum.SymptomsTermsList.SymptomArray[i]))
                {
                    Symptomslist[i] = Symptomslist[i] + 1;
                }
            }

            for (int i = 0; i < Enum.EffectsTermsList.EffectsArray.Length; i++)
            {
                if (strain.effects != null && strain.effects.Contains(Enum.EffectsTermsList.EffectsArray[i]))
                {
                    Effectslist[i] = Effectslist[i] + 1;
                }
            }

            for (int i = 0; i < Enum.StrainTypeTermsList.StrainTypeArray.Length; i++)
            {
                // straininfo is tested against every strain-type term, so one strain can count
                // toward several types if it contains more than one.
                if (strain.straininfo != null && strain.straininfo.Contains(Enum.StrainTypeTermsList.StrainTypeArray[i]))
                {
                    Straintypelist[i] = Straintypelist[i] + 1;
                }
            }

            return true;
        }

        /// <summary>
        /// Sizes each counter array to its current term array, which keeps index i aligned between
        /// counts and names. It also clears the previous result lists.
        /// </summary>
        private static bool InitializeVariables()
        {
            Conditionslist = new int[Enum.ConditionsTermsList.ConditionArray.Length];
            Symptomslist = new int[Enum.SymptomsTermsList.SymptomArray.Length];
            Effectslist = new int[Enum.EffectsTermsList.EffectsArray.Length];
            Straintypelist = new int[Enum.StrainTypeTermsList.StrainTypeArray.Length];

            SortedCounter = new List<WACounterModel>();
            SortedStrainTypeCounter = new List<WACounterModel>();

            return true;
        }
        #endregion
    }
}
