/*
 * Shows a grouped list of conditions and symptoms fetched through a shared parse manager, and
 * swaps in a flat results list while the search bar holds text. The constructor queues the first
 * load on the main thread and adds grouping by each item's Group only after that load has been
 * awaited. Loading runs only when the device reports internet access. Tapping an item logs an
 * analytics event and pushes a detail page bound to that item.
 */
using System.Collections.ObjectModel;
using Syncfusion.Maui.ListView;
using elvotor;

namespace RaldeVex.Views.Health;

public partial class HealthPage
{
    /// <summary>
    /// Static, so it is resolved once and shared by every HealthPage instance.
    /// </summary>
    private static readonly ParseManager _parseManager = Utility.ServiceCollectionUtility.Resolve<ParseManager>();
    public HealthPage()
    {
        InitializeComponent();
        // The grouping descriptor is added even when LoadData skips loading for lack of internet.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await LoadData();
            conditionListView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor()
            {
                PropertyName = "Group",
                KeySelector = (item) =>
                {
                    return (item as StrainsModel).Group;
                },
            });
        });
    }
    
    public async Task LoadData()
    {
        // Without internet nothing is fetched and the current ItemsSource is left unchanged.
        if(Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            await GetConditionList();
        }
    }

    private async void ConditionSearchButtonPressed(object sender, TextChangedEventArgs e)
    {
        try
        {
            var keyword = conditionSearchbar.Text;

            // An empty keyword hides the results list and shows the full list again.
            if (keyword != "")
            {
                conditionListView.IsVisible = false;
                conditionNoIndexlistView.IsVisible = true;
                conditionNoIndexlistView.ItemsSource = await OrderedConditionsAndSymptomsSearch(keyword);
            }
            else
            {
                conditionNoIndexlistView.IsVisible = false;
                conditionListView.IsVisible = true;
            }
        }
        catch 
        {
            // The full list was hidden before the awaited search, so after a failure both lists
            // can stay hidden until the text changes again.
            conditionNoIndexlistView.IsVisible = false;
        }

    }
    /// <summary>
    /// Symptoms are fetched before conditions. OrderBy is stable, so when a symptom and a condition
    /// share a Shortname, the symptom stays first. The sort is deferred until the list view
    /// enumerates the result.
    /// </summary>
    private async Task<IOrderedEnumerable<StrainsModel>> OrderedConditionsAndSymptomsSearch(string keyword)
    {

        var symptoms = await _parseManager.GetSearchSymptomsAsync(keyword);
        var conditions = await _parseManager.GetSearchConditionsAsync(keyword);

        var conditionsAndSymptoms = symptoms.Concat(conditions);
        var conditionsAndSymptomsCollection = new ObservableCollection<StrainsModel>(conditionsAndSymptoms);
        return conditionsAndSymptomsCollection.OrderBy(x => x.Shortname);
    }

    private async void Condition_OnTapped(object sender, TappedEventArgs e)
    {
        // A null parameter makes the Shortname read below throw.
        var condition = (e.Parameter as StrainsModel);
        ConditionTemplate conditionDetailsPage = new ConditionTemplate();
        conditionDetailsPage.BindingContext = condition;
        elvotor.Helpers.AnalyticsHelper.LogEvent(elvotor.Enum.AnalyticsOptions.ConditionSelected, elvotor.Enum.AnalyticsOptions.HealthPage, condition.Shortname);
        await Navigation.PushAsync(conditionDetailsPage);
    }

    private async void OnConditionItemSelected(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs itemTappedEventArgs)
    {
        var condition = (itemTappedEventArgs.DataItem as StrainsModel);
        ConditionTemplate conditionDetailsPage = new ConditionTemplate();
        conditionDetailsPage.BindingContext = condition;
        elvotor.Helpers.AnalyticsHelper.LogEvent(elvotor.Enum.AnalyticsOptions.ConditionSelected, elvotor.Enum.AnalyticsOptions.HealthPage, condition.Shortname);
        await Navigation.PushAsync(conditionDetailsPage);
        // Cleared only after the pushed page's navigation completes, so the tapped row does not
        // remain selected.
        conditionListView.SelectedItem = null;
    }
    private async Task GetConditionList()
    {
        try
        {
            conditionNoIndexlistView.IsVisible = false;
            conditionListView.ItemsSource = await OrderedConditionsAndSymptomsEnumerable();
        }
        catch
        {

        }
    }
    private async Task<IOrderedEnumerable<StrainsModel>> OrderedConditionsAndSymptomsEnumerable()
    {
        var conditionGroups = await _parseManager.GetIndexConditionsDataAsync();

        // SelectMany flattens the groups. For example, groups of 3 and 2 items become one sequence
        // of 5. The list view regroups the items by Group later.
        ObservableCollection<StrainsModel> flattenedDataConditions = new ObservableCollection<StrainsModel>(conditionGroups.SelectMany(group => group));
        var symptomGroups = await _parseManager.GetIndexSymptomsDataAsync();
        ObservableCollection<StrainsModel> flattenedDataSymptoms = new ObservableCollection<StrainsModel>(symptomGroups.SelectMany(group => group));

        var conditionsAndSymptoms = flattenedDataConditions.Concat(flattenedDataSymptoms);
        var conditionsAndSymptomsCollection = new ObservableCollection<StrainsModel>(conditionsAndSymptoms);
        return conditionsAndSymptomsCollection.OrderBy(x => x.Shortname);
    }

    private async void Reload_Clicked(object sender, EventArgs e)
    {
        // LoadData repeats this connectivity check on its own.
        if (Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            await LoadData();
        }
    }
}
