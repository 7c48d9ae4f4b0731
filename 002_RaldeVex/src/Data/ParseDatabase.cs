/*
 * Reads rows from several Parse classes with ParseQuery and turns each ParseObject into a
 * StrainsModel, either as a flat list for searches or grouped into an ObservableCollection of
 * Grouping objects for indexed lists. Private mapper methods copy a chosen set of columns and
 * replace null values with empty strings, and some also set Group to the first character of
 * Shortname through IdentifyFirstLetter. Each public async method builds a query, awaits
 * FindAsync, maps the rows, and then filters them on the client, joins them with a second query,
 * or groups them by Group. The index and filter methods also store their grouped result in the
 * static GroupedList2, so whichever of them ran last decides what it holds.
 */
using Newtonsoft.Json.Linq;
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using elvotor.Model;
using Task = System.Threading.Tasks.Task;

namespace elvotor.Data
{
    public static class ParseDatabase
    {
        #region properties / variables
        public static ObservableCollection<Grouping<string, StrainsModel>> GroupedList { get; private set; }
        /// <summary>
        /// Holds the grouped result of the most recent index, filter or flavor call and is
        /// replaced, not merged, by every such call.
        /// </summary>
        public static ObservableCollection<Grouping<object, StrainsModel>> GroupedList2 { get; private set; }
        #endregion

        #region private functions
        /// <summary>
        /// Copies only name, name2 and image, then sets Group for alphabetical grouping. A null
        /// name becomes an empty string first, but IdentifyFirstLetter then needs at least one
        /// character, so rows mapped here must have a non-empty name.
        /// </summary>
        private static StrainsModel FromParseIndexLEANObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = (string)po["name"] ?? string.Empty,
                name2 = (string)po["name2"] ?? string.Empty,
                image = (string)po["image"] ?? string.Empty,
            };
            Model.Group = IdentifyFirstLetter(Model.Shortname);
            Model.Notes = "";
            return Model;
        }
        /// <summary>
        /// Maps the same three columns as the index mapper but leaves Group unset, so its output
        /// suits flat search lists and not grouping by Group.
        /// </summary>
        private static StrainsModel FromParseLEANObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = (string)po["name"] ?? string.Empty,
                name2 = (string)po["name2"] ?? string.Empty,
                image = (string)po["image"] ?? string.Empty,
                Notes = "",

            };
            return Model;
        }

        /// <summary>
        /// Full mapper used for detail views and dashboard lists: every text column is read with a
        /// null check, and the four visibility flags are then derived from whether conditions,
        /// symptoms, effects and flavors ended up non-empty.
        /// </summary>
        private static StrainsModel FromParseObject(ParseObject po)
        {
            var Model = new StrainsModel();
            Model.Shortname = (string)po["name"] ?? string.Empty;
            Model.name2 = (string)po["name2"] ?? string.Empty;
            Model.straininfo = (string)po["straininfo"] ?? string.Empty;
            Model.StrainType = (string)po["strain"] ?? string.Empty;
            Model.generalInfo = (string)po["generalInfo"] ?? string.Empty;
            Model.descriptionsource = (string)po["descriptionsource"] ?? string.Empty;
            Model.image = (string)po["image"] ?? string.Empty;
            Model.seedinfo = (string)po["seedinfo"] ?? string.Empty;
            Model.description1 = (string)po["description1"] ?? string.Empty;
            Model.description2 = (string)po["description2"] ?? string.Empty;
            Model.description3 = (string)po["description3"] ?? string.Empty;
            Model.description4 = (string)po["description4"] ?? string.Empty;
            Model.description5 = (string)po["description5"] ?? string.Empty;
            Model.description6 = (string)po["description6"] ?? string.Empty;
            Model.description7 = (string)po["description7"] ?? string.Empty;
            Model.description8 = (string)po["description8"] ?? string.Empty;
            Model.description9 = (string)po["description9"] ?? string.Empty;
            Model.conditions = (string)po["conditions"] ?? string.Empty;
            Model.symptoms = (string)po["symptoms"] ?? string.Empty;
            Model.effects = (string)po["effects"] ?? string.Empty;
            Model.flavors = (string)po["flavors"] ?? string.Empty;
            // version is only read when the row has that key; otherwise the model keeps its
            // default. Convert.ToInt32 accepts the boxed number the row holds, so a stored 5
            // becomes 5.
            if (po.ContainsKey("version") == true)
                Model.version = Convert.ToInt32((po["version"]));
            // A non-empty value gets a sentence prefix and the flag "true", so "Insomnia" becomes
            // "Helps with the following condition(s): Insomnia". The flags are the strings "true"
            // and "false", not booleans.
            if (Model.conditions != "")
            {
                Model.conditions = "Helps with the following condition(s): " + Model.conditions;
                Model.conditionsisvisible = "true";
            }
            else {Model.conditionsisvisible = "false";}
            if (Model.symptoms != "")
            {
                Model.symptoms = "Helps relief the following symptom(s): " + Model.symptoms;
                Model.symptomsisvisible = "true";
            }
            else { Model.symptomsisvisible = "false"; }
            // effects and flavors keep their text as stored; only their flags are set.
            if (Model.effects != "")
                Model.effectsisvisible = "true";
            else { Model.effectsisvisible = "false"; }
            if (Model.flavors != "")
                Model.flavorsisvisible = "true";
            else { Model.flavorsisvisible = "false"; }


            Model.Notes = "";
            return Model;
        }
        /// <summary>
        /// Same mapping as FromParseObject, plus Group from the first letter of Shortname, so the
        /// result can be grouped alphabetically. It therefore also needs a non-empty name.
        /// </summary>
        private static StrainsModel FromIndexOilParseObject(ParseObject po)
        {
            
            var Model = new StrainsModel();
            Model.Shortname = (string)po["name"] ?? string.Empty;
            Model.name2 = (string)po["name2"] ?? string.Empty;
            Model.straininfo = (string)po["straininfo"] ?? string.Empty;
            Model.StrainType = (string)po["strain"] ?? string.Empty;
            Model.generalInfo = (string)po["generalInfo"] ?? string.Empty;
            Model.descriptionsource = (string)po["descriptionsource"] ?? string.Empty;
            Model.image = (string)po["image"] ?? string.Empty;
            Model.seedinfo = (string)po["seedinfo"] ?? string.Empty;
            Model.description1 = (string)po["description1"] ?? string.Empty;
            Model.description2 = (string)po["description2"] ?? string.Empty;
            Model.description3 = (string)po["description3"] ?? string.Empty;
            Model.description4 = (string)po["description4"] ?? string.Empty;
            Model.description5 = (string)po["description5"] ?? string.Empty;
            Model.description6 = (string)po["description6"] ?? string.Empty;
            Model.description7 = (string)po["description7"] ?? string.Empty;
            Model.description8 = (string)po["description8"] ?? string.Empty;
            Model.description9 = (string)po["description9"] ?? string.Empty;
            Model.conditions = (string)po["conditions"] ?? string.Empty;
            Model.symptoms = (string)po["symptoms"] ?? string.Empty;
            Model.effects = (string)po["effects"] ?? string.Empty;
            Model.flavors = (string)po["flavors"] ?? string.Empty;
            if (po.ContainsKey("version") == true)
                Model.version = Convert.ToInt32((po["version"]));
            if (Model.conditions != "")
            {
                Model.conditions = "Helps with the following condition(s): " + Model.conditions;
                Model.conditionsisvisible = "true";
            }
            else { Model.conditionsisvisible = "false"; }
            if (Model.symptoms != "")
            {
                Model.symptoms = "Helps relief the following symptom(s): " + Model.symptoms;
                Model.symptomsisvisible = "true";
            }
            else { Model.symptomsisvisible = "false"; }
            if (Model.effects != "")
                Model.effectsisvisible = "true";
            else { Model.effectsisvisible = "false"; }
            if (Model.flavors != "")
                Model.flavorsisvisible = "true";
            else { Model.flavorsisvisible = "false"; }

            Model.Group = IdentifyFirstLetter(Model.Shortname);
            Model.Notes = "";
            return Model;
        }
        /// <summary>
        /// Reuses StrainsModel for a row of the flavors class: the flavor goes into Shortname and
        /// the strain into straininfo, which RefreshIndexFlavorStrainDataAsync compares with each
        /// strain's name2.
        /// </summary>
        private static StrainsModel flavorsObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = (string)po["flavors"] ?? string.Empty,
                straininfo = (string)po["strain"] ?? string.Empty,
                
            };
            return Model;
        }

        /// <summary>
        /// Reads the column named by filter from one row and expects it to hold a list of
        /// dictionaries, each describing one strain. po must not be null, and the cast fails if the
        /// column holds anything else.
        /// </summary>
        private static List<StrainsModel> QuickFilter(ParseObject po, string filter)
        {
            var result = (System.Collections.Generic.List<object>)po[filter];
            var resultlist = new List<StrainsModel>();
            foreach (Dictionary<string, object> results in result)
            {
                var Model = new StrainsModel();

                foreach (var item in results)
                {
                  
                    {
                        // Only the keys name2, name, version and image are copied; any other key
                        // is ignored, and a missing key leaves that field at its default.
                        switch (item.Key)
                        {
                            case "name2":
                                Model.name2 = (string)item.Value ?? null;
                                break;
                            case "name":
                                Model.Shortname = (string)item.Value ?? null;
                                break;
                            case "version":
                                // Convert.ToInt32 turns the stored number, for example 3, into the
                                // int 3.
                                Model.version = Convert.ToInt32(item.Value);
                                break;
                            case "image":
                                Model.image = (string)item.Value ?? null;
                                break;

                        }

                    }
                }
                resultlist.Add(Model);
            }
            return resultlist;
        }

        /// <summary>
        /// Maps a conditionsdefinition row: the condition name becomes Shortname and its text goes
        /// to description1, and Group is set so the index can group by first letter.
        /// </summary>
        private static StrainsModel ConditionsDefinitionObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["Conditions"] ?? string.Empty,
                description1 = (string)po["Description"] ?? string.Empty,
                Notes = "",
                
            };
            Model.Group = IdentifyFirstLetter(Model.Shortname);
            return Model;
        }
        /// <summary>
        /// Unlike ConditionsDefinitionObject, this puts the description into straininfo and sets no
        /// Group.
        /// </summary>
        private static StrainsModel SearchConditionsDefinitionObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["Conditions"] ?? string.Empty,
                straininfo = (string)po["Description"] ?? string.Empty,
                Notes = "",

            };
            return Model;
        }
        /// <summary>
        /// Maps a symptomsdefinition row the same way as conditions, with the description in
        /// description1 and Group set.
        /// </summary>
        private static StrainsModel SymptomsDefinitionObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["Symptoms"] ?? string.Empty,
                description1 = (string)po["Description"] ?? string.Empty,
                Notes = "",
               
            };
            Model.Group = IdentifyFirstLetter(Model.Shortname);
            return Model;
        }
        /// <summary>
        /// Search variant for symptoms; it keeps the description in description1, as the index
        /// variant does, but sets no Group.
        /// </summary>
        private static StrainsModel SearchSymptomsDefinitionObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["Symptoms"] ?? string.Empty,
                description1 = (string)po["Description"] ?? string.Empty,
                Notes = "",

            };
            return Model;
        }
        /// <summary>
        /// Maps a flavorslist row to its flavor name and sets Group for the flavor index.
        /// </summary>
        private static StrainsModel FlavorsDefinitionObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["flavors"] ?? string.Empty,
                Notes = "",
                
            };
            Model.Group = IdentifyFirstLetter(Model.Shortname);
            return Model;
        }
        /// <summary>
        /// Search variant of the flavor mapper without Group, so an empty flavor name does not
        /// reach IdentifyFirstLetter.
        /// </summary>
        private static StrainsModel SearchFlavorsObject(ParseObject po)
        {

            var Model = new StrainsModel
            {
                Shortname = (string)po["flavors"] ?? string.Empty,
                Notes = "",

            };
            return Model;
        }





        #endregion

        #region public query functions
        /// <summary>
        /// Returns the first character as a one-character string, for example "Blue Dream" gives
        /// "B". The comparison is case-sensitive, so "b" and "B" become separate groups. An empty
        /// string has no first character and makes the array index throw.
        /// </summary>
        public static string IdentifyFirstLetter(string value)
        {
            return Convert.ToString(value.ToCharArray()[0]);
        }

        /// <summary>
        /// ensure the first letter of each word in the value is converted to upper case
        /// </summary>
        public static string FirstCharToUpper(string value)
        {
            // Example: "sour diesel" becomes "Sour Diesel". An empty string skips both steps and
            // comes back empty.
            var charArray = value.ToCharArray();

            // Handle the first letter in the string.
            if (charArray.Length >= 1)
                if (char.IsLower(charArray[0]))
                    charArray[0] = char.ToUpper(charArray[0]);

            // Scan through the letters, checking for spaces.
            // ... Uppercase the lowercase letters following spaces.
            for (int i = 1; i < charArray.Length; i++)
            {
                // Only a plain space counts as a word break, so "og-kush" becomes "Og-kush" and a
                // letter after a tab is left as it is.
                if (charArray[i - 1] == ' ')
                    if (char.IsLower(charArray[i]))
                        charArray[i] = char.ToUpper(charArray[i]);
            }
            return new string(charArray);
        }

        /// <summary>
        /// Convert.ToString turns a null name into an empty string instead of throwing.
        /// </summary>
        private static StrainsModel FromParseRecommendedoilsObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = Convert.ToString(po["name"])
            };

            return Model;
        }

        /// <summary>
        /// Maps a charts row to its name and image and sets Group, so chart names must not be
        /// empty.
        /// </summary>
        private static StrainsModel FromParseChartsObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = Convert.ToString(po["name"]),
                image = Convert.ToString(po["image"])
            };
            Model.Group = IdentifyFirstLetter(Model.Shortname);
            return Model;
        }
        /// <summary>
        /// Same as FromParseChartsObject without Group, for search results.
        /// </summary>
        private static StrainsModel FromParseSearchChartsObject(ParseObject po)
        {
            var Model = new StrainsModel
            {
                Shortname = Convert.ToString(po["name"]),
                image = Convert.ToString(po["image"])
            };
            return Model;
        }
        #endregion
        /// <summary>
        /// Looks up the strain whose name2 equals the static suggestedoil.chosenstrain. If no row
        /// matches, a blank StrainsModel is returned rather than null.
        /// </summary>
        public static async Task<StrainsModel> SelectedStrainDataAsync()
        {
            var results = await ParseObject.GetQuery("straindatabaseV5").OrderBy("name").WhereEqualTo("name2", suggestedoil.chosenstrain).Limit(1000).FindAsync();

            var Model = new StrainsModel();
            foreach (var result in results)
            {
                // Each row overwrites Model, so with several matching rows the last one in name
                // order wins.
                Model = FromParseObject(result);
            }
            return Model;
        }

        /// <summary>
        /// Same lookup as SelectedStrainDataAsync but by the given name and with no explicit Limit;
        /// the last match wins and no match gives a blank model.
        /// </summary>
        public static async Task<StrainsModel> CompleteSelectedStrainDataAsync(string strainname)
        {
            var results = await ParseObject.GetQuery("straindatabaseV5").OrderBy("name").WhereEqualTo("name2", strainname).FindAsync();

            var Model = new StrainsModel();
            foreach (var result in results)
            {
                Model = FromParseObject(result);
            }
            return Model;
        }


        /// <summary>
        /// Lower-cases the search text before a server-side substring match on name2, so "Blue" is
        /// sent as "blue" and only matches name2 values that contain it in lower case. Returns at
        /// most 1000 flat, ungrouped models.
        /// </summary>
        public static async Task<List<StrainsModel>> RefreshSingleOilDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToLower();
            List<StrainsModel> Items = new List<StrainsModel> { };
            var results = await ParseObject.GetQuery("straindatabaseV2LEAN").OrderBy("name").WhereContains("name2", searchinfo).Limit(1000).FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseLEANObject(result));

            }
            return Items;

        }

        /// <summary>
        /// Loads up to 1000 lean strain rows in name order and groups them by first letter of the
        /// name.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> RefreshIndexSingleOilDataAsync()
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            var results = await ParseObject.GetQuery("straindatabaseV2LEAN").OrderBy("name").Limit(1000).FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseIndexLEANObject(result));
            }
            // GroupBy keeps the order in which keys first appear, so with rows sorted by name the
            // groups come out in that same order.
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
                Items.GroupBy(Model => Model.Group)
                          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }

        /// <summary>
        /// Same search as RefreshSingleOilDataAsync but against straindatabaseV5LEAN.
        /// </summary>
        public static async Task<List<StrainsModel>> RefreshCompleteSingleOilDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToLower();
            List<StrainsModel> Items = new List<StrainsModel> { };
            var results = await ParseObject.GetQuery("straindatabaseV5LEAN").OrderBy("name").WhereContains("name2", searchinfo).Limit(1000).FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseLEANObject(result));

            }

            return Items;
        }


        /// <summary>
        /// Returns one page of the name-sorted list: index is the number of rows to skip and count
        /// the page size, so index 40 and count 20 yield the 41st to 60th names. The page is not
        /// grouped and does not touch GroupedList2.
        /// </summary>
        public static async Task<ObservableCollection<StrainsModel>> GetCompleteIndexStrainListDataAsync(int index, int count)
        {
            var Items = new List<StrainsModel>();
            var results = await ParseObject.GetQuery("straindatabaseV5LEAN")
                .OrderBy("name")
                .Limit(count)
                .Skip(index)
                .FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseIndexLEANObject(result));
            }
            return new ObservableCollection<StrainsModel>(Items);
        }

        /// <summary>
        /// Matches the strain column exactly with straintype and groups the up to 1000 matches by
        /// first letter.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> straintypefilter(string straintype)
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            var results = await ParseObject.GetQuery("straindatabaseV2LEAN").OrderBy("name").Limit(1000).WhereEqualTo("strain", straintype).FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseIndexLEANObject(result));
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
                Items.GroupBy(Model => Model.Group)
                          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }

        /// <summary>
        /// Finds the strains that carry the flavor in suggestedoil.chosenflavor by joining two
        /// queries on the client. The flavor query runs first and the full strain query second,
        /// both awaited one after the other.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> RefreshIndexFlavorStrainDataAsync()
        {
            var flavorquery = ParseObject.GetQuery("flavors").WhereEqualTo("flavors", suggestedoil.chosenflavor).Limit(1000);
            var query = ParseObject.GetQuery("straindatabaseV2").OrderBy("name").Limit(1000);

            IEnumerable<ParseObject> results = await flavorquery.FindAsync()
;
            IEnumerable<ParseObject> results2 = await query.FindAsync()
;

            List<StrainsModel> Items2 = new List<StrainsModel> { };
            foreach (var flavorresult in results)
            {
                var flavorsModel = flavorsObject(flavorresult);
                // Every strain row is mapped again for each flavor row, so 3 flavor rows and 1000
                // strains mean 3000 mappings.
                foreach (var result2 in results2)
                {
                    var indexOilModel = FromIndexOilParseObject(result2);
                    // A strain is added once per flavor row that names it, so two flavor rows
                    // naming the same strain put it in the list twice.
                    if (flavorsModel.straininfo == indexOilModel.name2)
                    {
                        Items2.Add(indexOilModel);

                    }

                }
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
Items2.GroupBy(Model => Model.Group)
          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }


        /// <summary>
        /// Loads up to 1000 condition definitions in name order and groups them by first letter.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> IndexConditionsDataAsync()
        {
            var results = await ParseObject.GetQuery("conditionsdefinition").OrderBy("Conditions").Limit(1000).FindAsync();


            var Items = new List<StrainsModel>();
            foreach (var result in results)
            {
                Items.Add(ConditionsDefinitionObject(result));
                ConditionsDefinitionObject(result);
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
Items.GroupBy(Model => Model.Group)
          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }
        /// <summary>
        /// Fetches all condition definitions and filters them on the client with a case-insensitive
        /// substring test: "pain" becomes "PAIN" and matches "Back Pain". An empty search string
        /// matches every row.
        /// </summary>
        public static async Task<List<StrainsModel>> RefreshConditionDefinitionSearchDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToUpper();
            var results = await ParseObject.GetQuery("conditionsdefinition").OrderBy("Conditions").Limit(1000).FindAsync();

            List<StrainsModel> Items = new List<StrainsModel> { };
            foreach (var result in results)
            {
                var searchModel = ConditionsDefinitionObject(result);
                if (searchModel.Shortname.ToUpper().Contains(searchinfo))
                {
                    Items.Add(searchModel);

                }
            }
            return Items;
        }

        /// <summary>
        /// Select asks only for the column named by conditionname in the conditionsV2 class, and
        /// QuickFilter reads the strain list stored there in the first row. With no rows,
        /// FirstOrDefault hands null to QuickFilter.
        /// </summary>
        public static async Task<List<StrainsModel>> findstrainforconditionsDataASync(string conditionname)
        {


            var results = await ParseObject.GetQuery("conditionsV2").Select(conditionname).FindAsync();
            return QuickFilter(results.FirstOrDefault(), conditionname);

        }

        /// <summary>
        /// Client-side, case-insensitive substring search over symptom names, working like the
        /// condition search; an empty string returns all symptoms.
        /// </summary>
        public static async Task<List<StrainsModel>> RefreshSymptomsDefinitionSearchDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToUpper();
            var results = await ParseObject.GetQuery("symptomsdefinition").OrderBy("Symptoms").Limit(1000).FindAsync();

            List<StrainsModel> Items = new List<StrainsModel> { };
            foreach (var result in results)
            {
                var searchModel = SearchSymptomsDefinitionObject(result);
                if (searchModel.Shortname.ToUpper().Contains(searchinfo))
                {
                    Items.Add(searchModel);

                }
            }
            return Items;
        }


        /// <summary>
        /// Groups up to 1000 symptom definitions by the first letter of their names.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> IndexSymptomsDataAsync()
        {
            var results = await ParseObject.GetQuery("symptomsdefinition").OrderBy("Symptoms").Limit(1000).FindAsync();

            var Items = new List<StrainsModel>();
            foreach (var result in results)
            {
                Items.Add(SymptomsDefinitionObject(result));
                SymptomsDefinitionObject(result);
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
Items.GroupBy(Model => Model.Group)
          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }

        /// <summary>
        /// Same column lookup as findstrainforconditionsDataASync, against symptomsV2.
        /// </summary>
        public static async Task<List<StrainsModel>> findstrainforsymptomsDataASync(string symptomname)
        {


            var results = await ParseObject.GetQuery("symptomsV2").Select(symptomname).FindAsync();
            return QuickFilter(results.FirstOrDefault(), symptomname);

        }

        /// <summary>
        /// Case-insensitive substring search over the flavorslist names; an empty string returns
        /// every flavor.
        /// </summary>
        public static async Task<List<StrainsModel>> SearchFlavorsDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToUpper();
            var results = await ParseObject.GetQuery("flavorslist").OrderBy("flavors").Limit(1000).FindAsync();

            List<StrainsModel> Items = new List<StrainsModel> { };
            foreach (var result in results)
            {
                var searchModel = SearchFlavorsObject(result);
                if (searchModel.Shortname.ToUpper().Contains(searchinfo))
                {
                    Items.Add(searchModel);

                }
            }
            return Items;
        }

        /// <summary>
        /// Groups up to 1000 flavor names by first letter.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> IndexFlavorsDataAsync()
        {
            var results = await ParseObject.GetQuery("flavorslist").OrderBy("flavors").Limit(1000).FindAsync();
            var Items = new List<StrainsModel>();
            foreach (var result in results)
            {
                Items.Add(FlavorsDefinitionObject(result));
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
Items.GroupBy(Model => Model.Group)
          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }



        /// <summary>
        /// Case-insensitive substring search over chart names; the matches carry their image but no
        /// Group.
        /// </summary>
        public static async Task<List<StrainsModel>> RefreshChartsDataAsync(string searchinfo)
        {
            searchinfo = searchinfo.ToUpper();
            var results = await ParseObject.GetQuery("charts").OrderBy("name").Limit(1000).FindAsync();

            List<StrainsModel> Items = new List<StrainsModel> { };
            foreach (var result in results)
            {
                var searchModel = FromParseSearchChartsObject(result);
                if (searchModel.Shortname.ToUpper().Contains(searchinfo))
                {
                    Items.Add(searchModel);

                }
            }
            return Items;
        }

        /// <summary>
        /// Groups up to 1000 charts by the first letter of their names.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> RefreshIndexChartsDataAsync()
        {
            var results = await ParseObject.GetQuery("charts").OrderBy("name").Limit(1000).FindAsync();
            var Items = new List<StrainsModel>();
            foreach (var result in results)
            {
                Items.Add(FromParseChartsObject(result));
            }
            GroupedList2 = new ObservableCollection<Grouping<object, StrainsModel>>(
Items.GroupBy(Model => Model.Group)
          .Select(Group => new Grouping<object, StrainsModel>(Group)));
            return GroupedList2;
        }


        /// <summary>
        /// Picks one random strain by counting the rows, drawing a random offset and skipping to
        /// it, which needs two round trips to the server.
        /// </summary>
        public static async Task<StrainsModel> GetStrainOfDayAsync()
        {

            Random r = new Random();
            // Random.Next's upper bound is exclusive, so with 250 rows the offset is 0 to 249.
            // With 0 rows the offset is 0, the query finds nothing and a blank model is returned.
            int rInt = r.Next(0, await ParseObject.GetQuery("straindatabaseV3").CountAsync()); //for ints

            var results = await ParseObject.GetQuery("straindatabaseV3").OrderBy("name").Skip(rInt).Limit(1).FindAsync();

            var Model = new StrainsModel();

            foreach (var result in results)
            {
                Model = FromParseObject(result);
            }

            // DateCreated is set on the client at the time of the call, even when no row was
            // found.
            Model.DateCreated = DateTime.Now;
            return Model;

        }


        /// <summary>
        /// Returns up to 10 strains whose strain column contains straintype, in objectId order.
        /// This method has no try block, so query errors reach the caller.
        /// </summary>
        public static async Task<List<StrainsModel>> GetDashboardStrainType(string straintype)
        {
            IEnumerable<ParseObject> results = new ParseObject[0];
            List<StrainsModel> Items = new List<StrainsModel> { };
            results = await ParseObject.GetQuery("straindatabaseV3").OrderBy("objectId").WhereContains("strain", straintype).Limit(10).WhereNotContainedIn("ObjectId", results)
                .FindAsync();
            foreach (var result in results)
            {
                Items.Add(FromParseObject(result));
            }
            return Items;
        }

        /// <summary>
        /// Up to 10 strains whose conditions text contains conditionname. On a query error the
        /// message is written to the console and an empty list is returned, because results keeps
        /// its empty starting value.
        /// </summary>
        public static async Task<List<StrainsModel>> GetDashboardConditionDataASync(string conditionname)
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            IEnumerable<ParseObject> results = new ParseObject[0];
            var query = ParseObject.GetQuery("straindatabaseV3").OrderBy("conditions").WhereContains("conditions", conditionname).Limit(10).WhereNotContainedIn("ObjectId", results);
            try
            {
                results = await query.FindAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            foreach (var result in results)
            {
                Items.Add(FromParseObject(result));

            }
            return Items;

        }
        /// <summary>
        /// Same pattern as the condition dashboard, matching on the symptoms column.
        /// </summary>
        public static async Task<List<StrainsModel>> GetDashboardSymptomDataASync(string symptomname)
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            IEnumerable<ParseObject> results = new ParseObject[0];
            var query = ParseObject.GetQuery("straindatabaseV3").OrderBy("symptoms").WhereContains("symptoms", symptomname).Limit(10).WhereNotContainedIn("ObjectId", results);
            try
            {
                results = await query.FindAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            foreach (var result in results)
            {
                Items.Add(FromParseObject(result));

            }
            return Items;


        }
        /// <summary>
        /// Same pattern as the condition dashboard, matching on the effects column.
        /// </summary>
        public static async Task<List<StrainsModel>> GetDashboardEffectsDataASync(string effectname)
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            IEnumerable<ParseObject> results = new ParseObject[0];
            var query = ParseObject.GetQuery("straindatabaseV3").OrderBy("effects").WhereContains("effects", effectname).Limit(10).WhereNotContainedIn("ObjectId", results);
            try
            {
                results = await query.FindAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            foreach (var result in results)
            {
                
               Items.Add(FromParseObject(result));
                
            }
            return Items;


        }


        /// <summary>
        /// The server narrows the rows coarsely and the client then applies the exact rule: a
        /// strain is kept only if its text contains every requested effect, condition and symptom.
        /// straintype is matched as a substring on the server.
        /// </summary>
        public static async Task<List<StrainsModel>> FilteredStrainList(List<string> effects, List<string> conditions, List<string> symptoms, string straintype)
        {
            List<StrainsModel> Items = new List<StrainsModel> { };
            var query = ParseObject.GetQuery("straindatabaseV3").Limit(2000);


            // WhereExists is added only for a non-empty list, so each column read later in the
            // loop is one the server has already checked exists.
            if (effects.Any())
            {
                query = query.WhereExists("effects");

            }
            if (conditions.Any())
            {
                query = query.WhereExists("conditions");
            }
            if (symptoms.Any())
            {
                query = query.WhereExists("symptoms");
            }
            if (!string.IsNullOrEmpty(straintype))
            {  
                query = query.WhereContains("strain", straintype);
            };
            IEnumerable<ParseObject> results = new ParseObject[0];
            List<ParseObject> matchingResults = new List<ParseObject>();
            try
            {  results = await query.FindAsync();
                foreach (ParseObject item in results)
                {
                    // All returns true for an empty list without calling Get, so an unused
                    // category neither filters nor reads its column. Contains is a case-sensitive
                    // substring test: effects ["Happy","Relaxed"] match "Happy, Relaxed, Sleepy"
                    // but not "happy, relaxed".
                    if (effects.All(effect => item.Get<string>("effects").Contains(effect)) &&
                        conditions.All(condition => item.Get<string>("conditions").Contains(condition)) &&
                        symptoms.All(symptom => item.Get<string>("symptoms").Contains(symptom)))
                    {
                        matchingResults.Add(item);
                    }
                }
            }
           
            catch (Exception) { }
            {
                // Runs after the try, so if an exception stops the loop, the rows matched before
                // it are still converted and returned.
                foreach (var result in matchingResults)
                {
                    Items.Add(FromParseObject(result));
                }
            }



            return Items;
        }



        /// <summary>
        /// Searches symptoms, conditions and strains in one call and returns at most three
        /// sections, in the order Symptoms, Conditions, Strains. Definitions are filtered on the
        /// client without regard to case; strains are matched on the server against the lower-cased
        /// keyword.
        /// </summary>
        public static async Task<ObservableCollection<Grouping<object, StrainsModel>>> GetConditionsSymptomsStrains(string keyword)
        {
            string uppercaseKeyword = keyword.ToUpper();

            var query = ParseObject.GetQuery("symptomsdefinition").OrderBy("Symptoms").Limit(1000);
            var query2 = ParseObject.GetQuery("conditionsdefinition").OrderBy("Conditions").Limit(1000);
            // Lower-casing here mirrors RefreshSingleOilDataAsync, so a strain only matches when
            // its name2 holds the keyword in lower case.
            var strainquery = ParseObject.GetQuery("straindatabaseV5LEAN").OrderBy("name").WhereContains("name2", keyword?.ToLower()).Limit(1000);
            IEnumerable<ParseObject> results1 = await query.FindAsync();
            IEnumerable<ParseObject> results2 = await query2.FindAsync();
            IEnumerable<ParseObject> results3 = await strainquery.FindAsync();
            List<StrainsModel> Items1 = new List<StrainsModel>();
            List<StrainsModel> Items2 = new List<StrainsModel>();
            List<StrainsModel> Items3 = new List<StrainsModel>();
            foreach (var result in results1)
            {
                var searchModel = SymptomsDefinitionObject(result);
                if (searchModel.Shortname.ToUpper().Contains(uppercaseKeyword))
                {
                    Items1.Add(searchModel);

                }
            }
            foreach (var result in results2)
            {
                var searchModel = ConditionsDefinitionObject(result);
                if (searchModel.Shortname.ToUpper().Contains(uppercaseKeyword))
                {
                    Items2.Add(searchModel);

                }
            }
            foreach (var results in results3)
            {
                Items3.Add(FromParseIndexLEANObject(results));
            }
       
            // Group each list by its respective grouping title
            var sortedList1 = Items1.GroupBy(model => "Symptoms") // Group by a constant key
                .Select(group => new Grouping<object, StrainsModel>(group));

            // An empty list produces no group, so that section is left out of the result instead
            // of appearing empty.
            var sortedList2 = Items2.GroupBy(model => "Conditions") // Group by a constant key
                .Select(group => new Grouping<object, StrainsModel>(group));


            var sortedList3 = Items3.GroupBy(model => "Strains") // Group by a constant key
            .Select(group => new Grouping<object, StrainsModel>(group));

            // Concatenate the grouped models
            return new ObservableCollection<Grouping<object, StrainsModel>>(Concatenate(sortedList1, sortedList2, sortedList3));
        }



        /// <summary>
        /// Same column lookup as the condition and symptom finders, against the StrainType class,
        /// with the strain type as the column name.
        /// </summary>
        public static async Task<List<StrainsModel>> FindStrainTypeStrains(string straintype)
        {


            var results = await ParseObject.GetQuery("StrainType").Select(straintype).FindAsync();
            return QuickFilter(results.FirstOrDefault(), straintype);

        }

        /// <summary>
        /// Same column lookup against effectsV2, with the effect as the column name.
        /// </summary>
        public static async Task<List<StrainsModel>> FindEffectsStrains(string effects)
        {


            var results = await ParseObject.GetQuery("effectsV2").Select(effects).FindAsync();
            return QuickFilter(results.FirstOrDefault(), effects);

        }

        /// <summary>
        /// Flattens the given sequences lazily in argument order; the caller enumerates the result
        /// when it wraps it in a collection.
        /// </summary>
        public static IEnumerable<T> Concatenate<T>(params IEnumerable<T>[] lists)
        {
            return lists.SelectMany(x => x);
        }

        /// <summary>
        /// Extension method that copies an ArrayList into a typed list, with capacity set to its
        /// count. Each element is cast to T, so a mismatched element throws InvalidCastException.
        /// </summary>
        public static List<T> ToList<T>(this ArrayList arrayList)
        {
            List<T> list = new List<T>(arrayList.Count);
            foreach (T instance in arrayList)
                list.Add(instance);
            return list;
        }
    }







}
