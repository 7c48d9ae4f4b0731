/*
 * A page that searches strains through the parse manager as the user types or submits, shows
 * matches in a list, and saves the selected strain to Firebase. Typing hides the list for blank
 * text and discards stale responses, while submitting wraps the search in a loading popup.
 * Selecting an item checks the free-use limit for users who have not purchased, can offer an
 * in-app purchase, loads the full strain by name2, rejects a duplicate by Shortname, then posts it
 * and pops the page. Connectivity checks swap the search bar for a no-internet panel.
 */
using System.Collections.ObjectModel;
using elvotor;
using elvotor.Helpers;
using elvotor.Enum;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using Mopups.Pages;
using Mopups.Services;

namespace RaldeVex.Views.Strains;

public partial class QuickStrainAddPage : ContentPage
{
    /// <summary>
    /// Raised after a successful save with the string "Strain saved!" as the sender, so subscribers
    /// read the message from the sender argument.
    /// </summary>
    public event EventHandler CallbackEvent;

    /// <summary>
    /// Static, so one resolved instance is shared by every page of this type.
    /// </summary>
    private static readonly ParseManager _parseManager = ServiceCollectionUtility.Resolve<ParseManager>();
    private readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();

    public QuickStrainAddPage()
    {

        InitializeComponent();
        // Lets XAML bindings resolve against this page's own members.
        BindingContext = this;

    }
    private async void DefaultSearchBar_SearchbarTextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            string searchBarText = MainSearchBar.Text;
            // Blank or whitespace-only text hides the list without querying.
            if (searchBarText == "" || string.IsNullOrWhiteSpace(searchBarText) || string.IsNullOrEmpty(searchBarText))
            {
                NoIndexlistView.IsVisible = false;
            }
            else
            {
                NoIndexlistView.IsVisible = true;
                var searchResults = await _parseManager.GetCompleteSingleOilAsync(searchBarText);
                // Drops a response whose query no longer matches the box: if "ab" returns after
                // the text became "abc", that result is skipped so it cannot overwrite the newer
                // one.
                if (searchBarText != MainSearchBar.Text)
                    return;
                NoIndexlistView.ItemsSource = new ObservableCollection<StrainsModel>(searchResults);
            }
        }
        catch
        {
            // Any failure while searching hides the list and dismisses the keyboard.
            NoIndexlistView.IsVisible = false;
            MainSearchBar.Unfocus();
        }

    }
    private async void DefaultSearchBar_SearchPressed(object sender, EventArgs e)
    {
        // The popup is pushed before the try and popped after it; since the catch swallows errors,
        // the pop runs on both paths.
        await MopupService.Instance.PushAsync(new LoadingPage());

        try
        {
            string searchBarText = MainSearchBar.Text;
            // Only the empty string is excluded here, so whitespace-only text is still searched,
            // unlike in the text-changed handler.
            if (searchBarText != "")
            {
                NoIndexlistView.IsVisible = true;
                AnalyticsHelper.LogEvent(AnalyticsOptions.SearchBar, AnalyticsOptions.QuickStrainAddPage, searchBarText);
                NoIndexlistView.ItemsSource = await _parseManager.GetCompleteSingleOilAsync(searchBarText);
            }
            else
            {
                NoIndexlistView.IsVisible = false;
                MainSearchBar.Unfocus();
            }
        }
        catch
        {
            NoIndexlistView.IsVisible = false;
            MainSearchBar.Unfocus();
        }

        await MopupService.Instance.PopAsync();

    }


    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        {
            StrainsModel strain = e.SelectedItem as StrainsModel;

            if (!AppConstants.Constants.InAppPurchased)
            {
                // If the saved list comes back null the count is null, and null >= limit is false,
                // so the user proceeds; with a limit of 5 and 5 saved strains the alert shows.
                int? StrainsCount = (await _firebaseService.GetStrainsAsync())?.Count;
                int FreeUsesLimit = AppConstants.Constants.FreeUsesLimit;
                if (StrainsCount >= FreeUsesLimit)
                {
                    bool answer = await DisplayAlert("Limit Reached", "If you’d like to save more Strains, please upgrade to save unlimited Strains and Notes.", "Upgrade", "Cancel");
                    if (answer)
                    {

                        try
                        {
                            // The finally block pops this popup on every exit, including the early
                            // returns.
                            await MopupService.Instance.PushAsync(new LoadingPage());
                            bool purchaseResult = await PurchaseInApp.InAppPurchase();
                            if (!purchaseResult)
                            {
                                // Exit when not purchased
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            return;
                        }
                        finally
                        {
                            await MopupService.Instance.PopAsync();
                        }


                    }
                    else
                    {

                        return;

                    }
                }
            }

            StrainsModel selectedStrain = new StrainsModel();
            try
            {
                // The list item is only a search result; the full record is fetched by its name2.
                selectedStrain = await _parseManager.GetCompleteSelectedStrainDataAsync(strain.name2);

            }
            catch
            {
                await DisplayAlert("Error", "Try selecting your strain again.", "Ok");
                return;
            }
            List<StrainsModel> allSavedStrains = await _firebaseService.GetStrainsAsync();


            // The strain model for firebase compared to parse don't compare so we used Shortname
            try
            {
                // Duplicates are detected by Shortname rather than by object equality.
                if (allSavedStrains != null && allSavedStrains.Exists(x => x.Shortname == selectedStrain.Shortname))
                {
                    await DisplayAlert("Strain already saved", "This strain is already saved. Select a different strain to save.", "Ok");
                    return;
                }
                RatingManager.ShowRatingCheck();
                // A newly saved strain starts with a rating score of 0.
                selectedStrain.ratingscore = 0;
                await _firebaseService.PostSavedStrainAsync(selectedStrain);
                string Args = "Strain saved!";

                CallbackEvent?.Invoke(Args, e);
                await Navigation.PopAsync();
            }
            catch
            {
                await DisplayAlert("Error", "There was an issue saving the strain. Please try again later. If the error continues, delete the app and reinstall", "Ok");
                // The page closes even when saving fails.
                await Navigation.PopAsync();
            }

        }
    }

    /// <summary>
    /// Re-reads connectivity and swaps visibility between the search bar and the no-internet panel.
    /// </summary>
    private void Reload_Clicked(object sender, EventArgs e)
    {
        if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
        {
            nointernetstack.IsVisible = false;
            MainSearchBar.IsVisible = true;
        }
        else
        {
            nointernetstack.IsVisible = true;
            MainSearchBar.IsVisible = false;
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Only the offline case is handled here; restoring the search bar is left to
        // Reload_Clicked.
        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            nointernetstack.IsVisible = true;
            MainSearchBar.IsVisible = false;
        }
    }


}
