/*
 * Picks the dashboard's recommended strain groups and the strain of the day. Recommendations come
 * from preference counts cached as JSON under StrainPreferences. When nothing is cached,
 * CalculatePreference builds the counts from the user's Firebase strains and writes the cache.
 * Fewer than four preferences falls back to StrainExtendedMethod's default set. The strain of the
 * day is kept by StrainOfDayManagerService and fetched again from ParseManager once its stored
 * date is before today.
 */
using Newtonsoft.Json;
using elvotor.Model;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility.ExtendedMethods;
using elvotor;

namespace RaldeVex.Services.Pages
{
    public class DashboardService
    {
        private FirebasDataBaseService firebaseDatabase;
        private ParseManager parseManager;
        private JsonSerializerSettings _settings;
        const string STRAIN_PREFERENCES = "StrainPreferences";

        public Dictionary<string, List<StrainsModel>> CurrentRecommendedStrains;

        public DashboardService(FirebasDataBaseService firebasDataBase, ParseManager parseManager)
        {
            this.firebaseDatabase = firebasDataBase;
            this.parseManager = parseManager;
            // Deserialization errors are written to the console and marked handled, so a malformed
            // cached entry is skipped instead of throwing out of CalculateSuggestedStrains.
            _settings = new JsonSerializerSettings { Error = (sender, args) => { Console.WriteLine(args.ErrorContext.Error.Message); args.ErrorContext.Handled = true; } };

            CurrentRecommendedStrains = new Dictionary<string, List<StrainsModel>>();
        }

        public async Task<Dictionary<string, List<StrainsModel>>> CalculateSuggestedStrains()
        {
            // With no cache yet, preferences are built from Firebase strains; an empty strain list
            // and fewer than four preferences both use the default set.
            if (!Preferences.ContainsKey(STRAIN_PREFERENCES))
            {
                var strains = await firebaseDatabase.GetStrainsAsync();

                if (strains.Count <= 0)
                {
                    return await StrainExtendedMethod.ProvideRelevantStrains(parseManager);
                }

                var strainComparison = await CalculatePreference(strains);

                if (strainComparison.Count >= 4)
                {
                    return await StrainExtendedMethod.ProvideRelevantStrains(parseManager, strainComparison);
                }

                return await StrainExtendedMethod.ProvideRelevantStrains(parseManager);
            }

            // A null result becomes an empty list. Example: a cached list of three entries fails
            // the four-entry test and yields the default recommendations.
            var preferencesList = JsonConvert.DeserializeObject<List<WACounterModel>>(Preferences.Get(STRAIN_PREFERENCES, string.Empty), _settings) ?? new List<WACounterModel>();

            if (preferencesList.Count >= 4)
            {
                return CurrentRecommendedStrains = await StrainExtendedMethod.ProvideRelevantStrains(parseManager, preferencesList);
            }

            return CurrentRecommendedStrains = await StrainExtendedMethod.ProvideRelevantStrains(parseManager);
        }


        public async Task<StrainsModel> SetStrainOfDay()
        {
            if (!StrainOfDayManagerService.ConstrainStrainOfDay())
            {
                return await SaveNewStrainOfDay();
            }

            var strainToday = StrainOfDayManagerService.GetStrainOfDay();
            // Dates are compared by local calendar day: a strain stored yesterday at 23:59 is
            // replaced at 00:01 today, while one stored earlier today is reused.
            if (DateTime.Now.Date > strainToday.DateCreated.Value.Date)
            {
                return await SaveNewStrainOfDay();
            }
            return strainToday;
        }

        async Task<StrainsModel> SaveNewStrainOfDay()
        {
            var todayStrain = await parseManager.GetStrainOfDayAsync();
            StrainOfDayManagerService.SaveStrainOfDay(todayStrain);
            return todayStrain;
        }

        async Task<List<WACounterModel>> CalculatePreference(IEnumerable<StrainsModel> strains)
        {
            // Strains rated 3 or higher pass, and so does a score of exactly 0; scores of 1 and 2
            // are left out.
            var eligibleStrains = strains.Where(s => s.ratingscore >= 3 || s.ratingscore == 0).ToList();

            if (eligibleStrains.Count <= 0)
            {
                return new List<WACounterModel>();
            }

            // This call fills StrainExtendedMethod's static tallies, which
            // CalculateStrainPreferenceCounter reads next, so the two calls must stay in this
            // order.
            StrainExtendedMethod.ExtractStrainInformation(eligibleStrains);

            if (StrainExtendedMethod.CalculateStrainPreferenceCounter(out var counter, out var typeCounter))
            {
                await Task.Delay(10);
            }

            var allPreferences = counter.Concat(typeCounter);

            // Once this cache is written, later calls to CalculateSuggestedStrains take the cached
            // branch and stop reading Firebase strains.
            Preferences.Set(STRAIN_PREFERENCES, JsonConvert.SerializeObject(allPreferences));
            return allPreferences.ToList();
        }
    }
}
