/*
 * Gives pages an instance to call for strain data. Every method hands its arguments to one static
 * ParseDatabase method and returns that method's task untouched. No awaiting, caching or error
 * handling happens here, so failures surface where the caller awaits.
 */
using System.Collections.ObjectModel;
using elvotor.Data;
using elvotor.Model;

namespace elvotor;

// The strain data the pages ask for, under the names they call; the queries are ParseDatabase's.
public class ParseManager
{
    /// <summary>
    /// Several methods rename the query they call, e.g. this one forwards to
    /// CompleteSelectedStrainDataAsync.
    /// </summary>
    public Task<StrainsModel> GetCompleteSelectedStrainDataAsync(string strainname) => ParseDatabase.CompleteSelectedStrainDataAsync(strainname);

    /// <summary>
    /// Forwards to the Refresh query, despite the Get name.
    /// </summary>
    public Task<List<StrainsModel>> GetCompleteSingleOilAsync(string searchinfo) => ParseDatabase.RefreshCompleteSingleOilDataAsync(searchinfo);

    /// <summary>
    /// index and count are passed through unchanged.
    /// </summary>
    public Task<ObservableCollection<StrainsModel>> GetCompleteIndexStrainListDataAsync(int index, int count) => ParseDatabase.GetCompleteIndexStrainListDataAsync(index, count);

    public Task<StrainsModel> GetStrainOfDayAsync() => ParseDatabase.GetStrainOfDayAsync();

    /// <summary>
    /// A different query from GetStrainTypeAsync below (FindStrainTypeStrains), though both take a
    /// strain type.
    /// </summary>
    public Task<List<StrainsModel>> GetDashboardStrainTypeListAsync(string straintype) => ParseDatabase.GetDashboardStrainType(straintype);

    public Task<List<StrainsModel>> GetDashboardConditionDataASync(string conditionname) => ParseDatabase.GetDashboardConditionDataASync(conditionname);

    public Task<List<StrainsModel>> GetDashboardSymptomDataASync(string symptomname) => ParseDatabase.GetDashboardSymptomDataASync(symptomname);

    public Task<List<StrainsModel>> GetDashboardEffectsDataASync(string effectname) => ParseDatabase.GetDashboardEffectsDataASync(effectname);

    /// <summary>
    /// Returns strains already grouped for list headers.
    /// </summary>
    public Task<ObservableCollection<Grouping<object, StrainsModel>>> GetIndexConditionsDataAsync() => ParseDatabase.IndexConditionsDataAsync();

    public Task<ObservableCollection<Grouping<object, StrainsModel>>> GetIndexSymptomsDataAsync() => ParseDatabase.IndexSymptomsDataAsync();

    public Task<List<StrainsModel>> GetSearchConditionsAsync(string searchinfo) => ParseDatabase.RefreshConditionDefinitionSearchDataAsync(searchinfo);

    public Task<List<StrainsModel>> GetSearchSymptomsAsync(string searchinfo) => ParseDatabase.RefreshSymptomsDefinitionSearchDataAsync(searchinfo);

    /// <summary>
    /// Forwards to the lower-case query name as it stands.
    /// </summary>
    public Task<List<StrainsModel>> GetConditionStrainAsync(string conditionname) => ParseDatabase.findstrainforconditionsDataASync(conditionname);

    public Task<List<StrainsModel>> GetsymptomStrainAsync(string symptomname) => ParseDatabase.findstrainforsymptomsDataASync(symptomname);

    public Task<List<StrainsModel>> GetEffectsAsync(string effects) => ParseDatabase.FindEffectsStrains(effects);

    public Task<List<StrainsModel>> GetStrainTypeAsync(string straintype) => ParseDatabase.FindStrainTypeStrains(straintype);

    /// <summary>
    /// Grouped like the index queries, but filtered by the keyword.
    /// </summary>
    public Task<ObservableCollection<Grouping<object, StrainsModel>>> GetConditionsSymptomsStrains(string keyword) => ParseDatabase.GetConditionsSymptomsStrains(keyword);
}
