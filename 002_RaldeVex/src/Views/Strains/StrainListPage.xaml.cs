/*
 * Loads the strain list on first appearance only and logs each tapped strain before the view model
 * handles it.
 */
using elvotor;
using elvotor.Enum;
using elvotor.Helpers;

namespace RaldeVex.Views.Strains;

public partial class StrainListPage : ContentPage
{
    bool loaded;

    public StrainListPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Returning to the page keeps the loaded list instead of reloading it.
        if (loaded)
            return;
        loaded = true;
        viewModel.ReloadCommand.Execute(null);
    }

    void Strain_Tapped(object sender, ItemTappedEventArgs e)
    {
        // Taps on items that are not StrainsModel are ignored.
        if (e.Item is StrainsModel strain)
        {
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.StrainListPage, strain.name2);
            viewModel.StrainSelectCommand.Execute(strain);
        }
    }
}
