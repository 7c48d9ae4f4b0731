/*
 * Shows strains in a list grouped by the first letter of each strain's name, and opens a detail
 * page when one is tapped. Reload first checks the connection, then sets up the grouping again; if
 * it fails, a no-internet panel is shown.
 */
using System;
using System.Threading.Tasks;
using elvotor.Helpers;
using elvotor.Enum;
using elvotor.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace elvotor.Views;

public partial class ViewAllStrainsPage : ContentPage
{
    public bool HasLoaded { get; set; } = false;
    ConnectionService connectionService = new();
    public ViewAllStrainsPage()
   {
        InitializeComponent();
       
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        
        
    }

    void AdjustListViewHeight()
    {
        // When an ad is shown, the list gets only the page height left after the ad view.
        if (StorageHelper.ShowAd)
        {
            listView.HeightRequest = PageStack.Height - AdView.Height;
        }
        else
        {
            listView.HeightRequest = PageStack.Height;
        }
    }

    public async Task<bool> Getcompletelistinfo()
    {
        try
        {
            // Groups by the upper-cased first character of name2, so "amnesia" goes under 'A'; an
            // empty name2 throws and the catch shows the no-internet panel.
            listView.DataSource.GroupDescriptors.Add(new Syncfusion.Maui.DataSource.GroupDescriptor()
            {
                PropertyName = "StrainName",
                KeySelector = (item) => (char.ToUpper((item as StrainsModel).name2[0]))
            });
            listView.IsVisible = true;
        }
        catch
        {
            nointernetstack.IsVisible = true;
        }

        // Returns true whether or not the grouping succeeded.
        return true;
    }

    private async void Reload_Clicked(object sender, EventArgs e)
    {
        if(connectionService.isConnected())
        {
            nointernetstack.IsVisible = false;
            await Getcompletelistinfo();
        }
        else
        {
            nointernetstack.IsVisible = true;
        }

    }

    private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        try
        {
            StrainsModel selectedstrain = e.Item as StrainsModel;
            // Loads the full strain data by name2 before logging the event and pushing the page;
            // any failure here shows the alert instead.
            StrainsTemplate pushPage = new(await elvotor.Data.AppData.parseManager.GetCompleteSelectedStrainDataAsync(selectedstrain.name2));
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.ViewAllStrainsPage, selectedstrain.name2);
            await Navigation.PushAsync(pushPage);
        }
        catch
        {
            await DisplayAlert("Error", "Try selecting your strain again.", "Ok");
        }

    }
}
