/*
 * Backs a strain filter page with four option lists (strain type, effects, symptoms, conditions).
 * Each list is built from a term array, or reused from static fields that keep the last page's
 * selections. Toggling an option adds or removes a query result in FilterStrainList. After each
 * change the matches are recomputed and the apply button shows their count. The caller awaits the
 * TaskCompletionSource passed to the constructor: the filter command completes it with
 * FilterStrainList, and OnDisappearing completes it with an empty dictionary when no changed
 * filter was applied.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using RaldeVex.Model;
using RaldeVex.Services.Navigation;
using RaldeVex.Utility;
using elvotor;
using elvotor.Enum;
using elvotor.Model;
using elvotor.Converters;

namespace RaldeVex.ViewModel.Strains;
public partial class StrainListOptionsPageViewModel : ObservableObject
{
    /// <summary>
    /// Static so the option collections, with their IsSelected flags, outlive a page instance;
    /// OnDisappearing writes them and the next constructor reads them.
    /// </summary>
    private static ObservableCollection<StrainListOption> _selectedStrainListOptions = new();
    private static ObservableCollection<StrainListOption> _selectedEffectListOptions = new();
    private static ObservableCollection<StrainListOption> _selectedSymptomListOptions = new();
    private static ObservableCollection<StrainListOption> _selectedCondtionListOptions = new();

    /// <summary>
    /// Completed either by FilterButton or, when leaving the page, by OnDisappearing, depending on
    /// _filterButtonTapped.
    /// </summary>
    private TaskCompletionSource<Dictionary<string, List<StrainsModel>>>? _tcs;

    [ObservableProperty] private string buttonText = "Apply";
    [ObservableProperty] private List<WACounterModel> preferenceSelection = new();
    /// <summary>
    /// Keyed by parsed column name (the raw term for strain types), each value holding the strains
    /// returned for that term.
    /// </summary>
    [ObservableProperty] private Dictionary<string, List<StrainsModel>> filterStrainList = new();
    [ObservableProperty] private List<StrainsModel> matchList = new();
    [ObservableProperty] private bool resetting;
    [ObservableProperty] private bool preferenceChanged;
    [ObservableProperty] private ObservableCollection<StrainListOption> strainType = new();
    [ObservableProperty] private ObservableCollection<StrainListOption> effects = new();
    [ObservableProperty] private ObservableCollection<StrainListOption> symptoms = new();
    [ObservableProperty] private ObservableCollection<StrainListOption> conditions = new();
    private readonly ParseManager parse  = ServiceCollectionUtility.Resolve<ParseManager>();
    private bool _filterButtonTapped;

    public StrainListOptionsPageViewModel(TaskCompletionSource<Dictionary<string, List<StrainsModel>>> tcs)
    {
        // An empty stored collection means no earlier page saved one, so a fresh list is built;
        // otherwise the same instances are reused, keeping their earlier IsSelected flags.
        if (_selectedStrainListOptions.Count == 0)
            StrainType = LoadList(StrainTypeTermsList.StrainTypeArray, "strain");
        else
            StrainType = _selectedStrainListOptions;

        if (_selectedEffectListOptions.Count == 0)
            Effects = LoadList(EffectsTermsList.EffectsArray, "effects");
        else
            Effects = _selectedEffectListOptions;

        if (_selectedCondtionListOptions.Count == 0)
            Conditions = LoadList(ConditionsTermsList.ConditionArray, "conditions");
        else
            Conditions = _selectedCondtionListOptions;

        if (_selectedSymptomListOptions.Count == 0)
            Symptoms = LoadList(SymptomsTermsList.SymptomArray, "symptoms");
        else
            Symptoms = _selectedSymptomListOptions;

        _tcs = tcs;
    }

    public void OnDisappearing()
    {
        // The caller gets an empty dictionary only when the filter command did not deliver a
        // result, so an awaiting caller is not left waiting.
        if (!_filterButtonTapped)
            _tcs?.SetResult(new Dictionary<string, List<StrainsModel>>());

        // Saved after the result is set so the next page instance starts from these collections.
        _selectedStrainListOptions = StrainType;
        _selectedCondtionListOptions = Conditions;
        _selectedEffectListOptions = Effects;
        _selectedSymptomListOptions = Symptoms;
    }

    [RelayCommand]
    async Task RadioButtonCheckedChanged(StrainListOption strain)
    {
        PreferenceChanged = true;

        if (strain.IsSelected)
        {
            PreferenceSelection.Add(new WACounterModel { Name = strain.Term, Type = strain.ClassStrain });

            await SelectionMatch(strain.ClassStrain, strain.Term, true);
        }
        else
        {
            // When no entry has this term's name, a new empty model is passed to Remove instead of
            // null.
            PreferenceSelection.Remove(PreferenceSelection.Find((x) => x.Name == strain.Term) ?? new WACounterModel());
            await SelectionMatch(strain.ClassStrain, strain.Term, false);
        }
    }

    [RelayCommand]
    async Task FilterButton()
    {
        // Recorded before the check so OnDisappearing knows whether a result was delivered; with
        // no changes nothing happens here, and leaving the page later yields an empty dictionary.
        _filterButtonTapped = PreferenceChanged;

        if (PreferenceChanged)
        {
            _tcs?.SetResult(FilterStrainList);
            await NavigationService.PopNavigation();
        }
    }

    [RelayCommand]
    void Reset()
    {
        // Only flags a change; it neither clears PreferenceSelection nor sets Resetting.
        if (PreferenceSelection.Count > 0)
            PreferenceChanged = true;
    }

    async Task SelectionMatch(string filterType, string filter, bool addingFilter)
    {
        if (addingFilter)
        {
            try
            {
                await GetFilterData(filter, filterType);
            }
            catch
            {
                // A failed fetch is retried once after 500 ms; a second failure propagates out of
                // the command.
                await Task.Delay(500);
                await GetFilterData(filter, filterType);
            }
        }
        else
        {
            // Must map the term exactly as GetFilterData did when adding, or Remove would miss the
            // key.
            string parsedFilter = filterType switch
            {
                "effects" => EffectsTermsList.ParseColumnName(filter),
                "conditions" => ConditionsTermsList.ParseColumnName(filter),
                "symptoms" => SymptomsTermsList.ParseColumnName(filter),
                _ => filter
            };

            FilterStrainList.Remove(parsedFilter);
        }

        // While resetting, recomputation is skipped until the last filter is removed; then
        // Resetting is cleared and matches are computed once.
        if (Resetting && FilterStrainList.Count != 0)
            return;

        if (Resetting && FilterStrainList.Count == 0)
            Resetting = false;

        FindMatches();
    }

    void FindMatches()
    {
        MatchList = ListMatching.ListStrainMatches(FilterStrainList);
        UpdateButton();
    }

    void UpdateButton()
    {
        // E.g. two filters with 7 matches gives "Apply (7 Results)"; with no filters the text is
        // plain "Apply" whatever MatchList holds.
        ButtonText = FilterStrainList.Count == 0
            ? "Apply"
            : MatchList.Count == 0
                ? "Apply (No Results)"
                : $"Apply ({MatchList.Count} Results)";
    }

    async Task<bool> GetFilterData(string filter, string filterType)
    {
        string parsedFilter = filterType switch
        {
            "effects" => EffectsTermsList.ParseColumnName(filter),
            "conditions" => ConditionsTermsList.ParseColumnName(filter),
            "symptoms" => SymptomsTermsList.ParseColumnName(filter),
            _ => filter
        };

        // Strain types query with the raw term, the other classes with the parsed column name; an
        // unknown class yields an empty list.
        List<StrainsModel>? filteredResult = filterType switch
        {
            "effects" => await parse.GetEffectsAsync(parsedFilter),
            "strain" => await parse.GetStrainTypeAsync(filter),
            "conditions" => await parse.GetConditionStrainAsync(parsedFilter),
            "symptoms" => await parse.GetsymptomStrainAsync(parsedFilter),
            _ => new List<StrainsModel>()
        };

        // TryAdd keeps the earlier result if this key is already present.
        FilterStrainList.TryAdd(parsedFilter, filteredResult);

        return true;
    }

    ObservableCollection<StrainListOption> LoadList(string[] termarry, string @class)
    {
        // Called from the constructor, PreferenceSelection is still the empty list from its
        // initializer, so every new option starts unselected.
        return new ObservableCollection<StrainListOption>(termarry.Select((term) =>
                             new StrainListOption
                             {
                                 Term = term,
                                 ClassStrain = @class,
                                 IsSelected = PreferenceSelection.Exists((p) => p.Name == term),
                             }));
    }
}
