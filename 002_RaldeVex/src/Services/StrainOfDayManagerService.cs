/*
 * Stores the strain of the day as JSON under one Preferences key; ConstrainStrainOfDay tells
 * whether that key exists, and SetStrainOfDay checks it before calling GetStrainOfDay.
 */
using Newtonsoft.Json;
using elvotor;

namespace RaldeVex.Services
{
    public static class StrainOfDayManagerService
    {
        const string STRAIN_OF_DAY = "StrainOfDay";

        public static void SaveStrainOfDay(StrainsModel strain)
        {
            Preferences.Set(STRAIN_OF_DAY, JsonConvert.SerializeObject(strain));
        }

        public static StrainsModel GetStrainOfDay()
        {
            return JsonConvert.DeserializeObject<StrainsModel>(Preferences.Get(STRAIN_OF_DAY, string.Empty));
        }

        public static bool ConstrainStrainOfDay()
        {
            return Preferences.ContainsKey(STRAIN_OF_DAY);
        }
    }
}
