/*
 * Shows strains in a Syncfusion list grouped by the uppercase first letter of each strain's name2,
 * and opens a detail page when one is tapped. OnAppearing checks connectivity and runs the
 * grouping setup only once per page instance, behind a loading popup; Reload_Clicked retries it.
 * Tapping fetches the full strain data through a ParseManager shared by every instance of the
 * page.
 */
using Mopups.Services;
using Syncfusion.Maui.DataSource;
using Syncfusion.Maui.ListView;
using elvotor;
using elvotor.Enum;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using RaldeVex.Utility;

namespace RaldeVex.Views.Strains;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ViewAllStrainsPage : ContentPage
{
    /// <summary>
    /// Static, so it is resolved once for the type and shared by every instance of the page.
    /// </summary>
    private static readonly ParseManager _parseManager = ServiceCollectionUtility.Resolve<ParseManager>();
    public bool HasLoaded { get; set; }

    public ViewAllStrainsPage()
    {
        InitializeComponent();
        // Before layout PageStack has no measured height yet, so OnAppearing repeats this.
        AdjustListViewHeight(); // ✅ Adjust ListView height on page load
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        AdjustListViewHeight(); // ✅ Ensure ListView height updates on appearance

        if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
        {
            // Keeps the grouping from being rebuilt on every return from a detail page.
            if (!HasLoaded)
            {
                await Getcompletelistinfo();
                // Set even after a caught failure, because Getcompletelistinfo handles its own
                // errors; Reload is then the way to retry.
                HasLoaded = true;
            }
        }
        else
        {
            nointernetstack.IsVisible = true;
        }
    }

    /// <summary>
    /// Dynamically sets the ListView height to match PageStack.
    /// </summary>
    private void AdjustListViewHeight()
    {
        listView.HeightRequest = PageStack.Height;
    }

    public async Task<bool> Getcompletelistinfo()
    {
        try
        {
            await MopupService.Instance.PushAsync(new LoadingPage());

            // Cleared first so repeated calls from Reload do not stack duplicate group
            // descriptors.
            listView.DataSource.GroupDescriptors.Clear();
            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "StrainName",
                KeySelector = (object item) =>
                {
                    var strain = (item as StrainsModel);
                    // For example, a name2 of "blue dream" groups under 'B'.
                    return char.ToUpper(strain.name2[0]);
                }
            });

            listView.IsVisible = true;
        }
        catch
        {
            nointernetstack.IsVisible = true;
        }
        finally
        {
            // Removes the popup pushed above, whether setup succeeded or failed.
            await MopupService.Instance.PopAsync();
        }

        return true;
    }

    async void Reload_Clicked(object sender, EventArgs e)
    {
        if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
        {
            nointernetstack.IsVisible = false;
            await Getcompletelistinfo();
        }
        else
        {
            nointernetstack.IsVisible = true;
        }
    }

    async void listView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        try
        {
            var selectedstrain = e.DataItem as StrainsModel;
            var strainData = await _parseManager.GetCompleteSelectedStrainDataAsync(selectedstrain.name2);
            var strainPage = new StrainsTemplate(strainData);
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.ViewAllStrainsPage, selectedstrain.name2);
            await Navigation.PushAsync(strainPage);
            // Clears the selection so the row is not still highlighted when the user navigates
            // back.
            listView.SelectedItem = null;
        }
        catch
        {
            await DisplayAlert("Error", "Try selecting your strain again.", "Ok");
        }
    }
}
