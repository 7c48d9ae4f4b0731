/*
 * Shows the user's saved strains from the Firebase database service, with each strain's rating
 * merged in, and lets the user open, add or delete strains. Getlistinfo is the shared reload path:
 * it runs when the page appears, on pull-to-refresh and after each delete, and always replaces the
 * list's ItemsSource. Opening a strain or adding one navigates to another page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.ListView;
using elvotor;
using elvotor.Bindings;
using elvotor.Enum;
using elvotor.Helpers;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;

namespace RaldeVex.Views.Strains;

public partial class MyStrainsPage : ContentPage
{
    /// <summary>
    /// Resolved once per page instance and shared by every handler below.
    /// </summary>
    private readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
    public MyStrainsPage()
    {
        InitializeComponent();
        AdjustListViewHeight();
    }

    private async void ItemSelected(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs itemTappedEventArgs)
    {
        try
        {
            // If the tapped item is not a StrainsModel, strain is null, reading name2 throws, and
            // the catch shows the retry alert.
            var strain = itemTappedEventArgs.DataItem as StrainsModel;
            StrainsTemplate template = new StrainsTemplate(strain);
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.MyStrainsPage, strain.name2);
            await Navigation.PushAsync(template);

            listView.SelectedItem = null;
        }
        catch
        {
            await DisplayAlert("Error", "Try selecting your strain again.", "Ok");
        }
    }

    private void AdjustListViewHeight()
    {
    }

    private async void DeleteAction(object sender, EventArgs e)
    {
        // Every stored strain whose Shortname equals the menu item's CommandParameter text is
        // deleted, so duplicates all go and no match deletes nothing.
        var todelete = await _firebaseService.GetStrainsAsync();
        var menuitem = (MenuItem)sender;

        foreach (var t in todelete)
        {
            if (t.Shortname == menuitem.CommandParameter.ToString())
            {
                await _firebaseService.DeleteStrainAsync(t);
            }
        }
        await Getlistinfo();
    }

    private async Task<bool> Getlistinfo()
    {
        try
        {
            var strains = await _firebaseService.GetStrainsAsync();
            var strainRatings = await _firebaseService.GetStrainRatingStrains();
            // The ratings are fetched before this check. Any exception, including a null ratings
            // list, returns false and leaves the current ItemsSource in place.
            if (strains is null)
            {
                listView.ItemsSource = new List<StrainsModel>();
                return false;
            }

            
            foreach (var strain in strains)
            {
                // The first rating with the same name2 wins. For example, a score of 4 sets
                // ratingavailable and copies 4. A score of 0 or less clears the flag but keeps the
                // strain's own ratingscore.
                var rating = strainRatings.FirstOrDefault(x => x.name2 == strain.name2);
                if (rating != null)
                {
                    // Check if ratingscore is > 0, if so ratingavailable is true, otherwise ratingavailable is false
                    if (rating.ratingscore > 0)
                    {
                        strain.ratingavailable = true;
                        strain.ratingscore = rating.ratingscore;
                    }
                    else
                    {
                        strain.ratingavailable = false;
                    }
                }
                else
                {
                    strain.ratingavailable = false;
                }
            }

            listView.ItemsSource = strains;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private async void AddToList_Clicked(object sender, EventArgs e)
    {
      QuickStrainAddPage page = new QuickStrainAddPage();
    // The handler is attached before the push so the add page's callback reaches this page.
    page.CallbackEvent += QuickStrainAddPage_CallbackEvent;

      await  Navigation.PushAsync(page);
    }

    private async void QuickStrainAddPage_CallbackEvent(object sender, EventArgs e)
    {
        await Task.Delay(200);
        // The sender is cast to string and shown as a short toast after a 200 ms pause.
        XFToast.ShortMessage((string)sender);
    }

    private async void RefreshView_Refreshing(object sender, EventArgs e)
    {
     
            try
            {
                RefreshView.IsRefreshing = true;
                await Getlistinfo();

            }
            catch (Exception)
            {
            }
            finally
            {
                // Clearing the spinner in finally stops it even if the reload fails. Getlistinfo's
                // result is ignored.
                RefreshView.IsRefreshing = false;
            }

    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        AdjustListViewHeight();
        // The 200 ms pause runs before every reload on appearance, including on return from the
        // detail or add page.
        await Task.Delay(200);
        await Getlistinfo();
    }

    async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        try
        {
            var strain = e.Parameter as StrainsModel; 
            // A null parameter skips the delete but still reloads. After a delete, the 500 ms wait
            // comes before the list is fetched again.
            if (strain != null)
            {
                await _firebaseService.DeleteStrainAsync(strain);
                await Task.Delay(500);
            }
             
            await Getlistinfo();
        }
        catch (Exception )
        {
            await DisplayAlert("Error", "There was an issue deleting the strain. Please try again later.", "Ok");
        }
    }
}
