/*
 * A content page where the user searches grouped strain results, picks one and opens a note editor
 * for it. Results are loaded into the list by typing or by pressing search. A selection goes to
 * SaveNote, which reuses a saved note with the same Shortname when one exists and then pushes
 * MyNoteEdit. When the editor calls back, the page pops that editor and re-raises its own
 * CallbackEvent. Without internet, the search bar is swapped for an offline panel until Reload
 * finds a connection.
 */
using System.Collections.ObjectModel;
using RaldeVex.AppConstants;
using elvotor.Enum;
using elvotor.Helpers;
using elvotor.Model;
using RaldeVex.Utility;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Navigation;
using DataTemplate = Microsoft.Maui.Controls.DataTemplate;

namespace elvotor.Views;


public partial class QuickNoteAddPage : ContentPage
{
    /// <summary>
    /// Holds the model most recently picked from the result list.
    /// </summary>
    public StrainsModel SelectedItem { get; set; }
    /// <summary>
    /// Raised after the note editor reports back, once the editor has been popped.
    /// </summary>
    public event EventHandler CallbackEvent;
    private readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
    private readonly ParseManager parse = ServiceCollectionUtility.Resolve<ParseManager>();

    public QuickNoteAddPage()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Runs a lookup on every text change, and a blank or whitespace-only query hides the list.
    /// </summary>
    private async void DefaultSearchBar_SearchbarTextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            string keyword = MainSearchBar.Text;
            if (keyword == "" || string.IsNullOrWhiteSpace(keyword) || string.IsNullOrEmpty(keyword))
            {
                listView.IsVisible = false;
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    ObservableCollection<Grouping<object, StrainsModel>> items = await parse.GetConditionsSymptomsStrains(keyword);
                    // Drops results whose query no longer matches the box: if "ab" finishes after
                    // the user has typed "abc", the keyword "ab" differs from "abc", so the newer
                    // results stay shown.
                    if (keyword != MainSearchBar.Text)
                        return;
                    listView.IsVisible = true;
                    listView.ItemsSource = items;
                });
            }
        }
        catch
        {
            // Any failure hides the list and releases focus instead of showing an error.
            listView.IsVisible = false;
            MainSearchBar.Unfocus();
        }
    }

    private async void DefaultSearchBar_SearchPressed(object sender, EventArgs e)
    {
        try
        {
            string search = MainSearchBar.Text;
            if (!string.IsNullOrWhiteSpace(search))
            {
                listView.IsVisible = true;

                // Logs the query text to analytics before fetching results.
                AnalyticsHelper.LogEvent(AnalyticsOptions.SearchBar, AnalyticsOptions.QuickNoteAddPage, search);

                listView.ItemsSource = await parse.GetConditionsSymptomsStrains(search);
            }
            else
            {
                listView.IsVisible = false;
                MainSearchBar.Unfocus();
            }
        }
        catch
        {
            listView.IsVisible = false;
            MainSearchBar.Unfocus();
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Only the offline case is handled here, and Reload_Clicked is what shows the search bar
        // again.
        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            nointernetstack.IsVisible = true;
            MainSearchBar.IsVisible = false;
        }
    }

    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        SelectedItem = (StrainsModel)e.SelectedItem;
        // A null selection, such as the reset below, opens nothing.
        if (SelectedItem == null)
            return;

        try
        {
            // SaveNote is async void and is not awaited, so it handles its own failures with its
            // own catch.
            SaveNote(SelectedItem);
            // Clearing the selection lets the same row be tapped again.
            listView.SelectedItem = null;
        }
        catch
        {
            await DisplayAlert("Notes", "There was an issue loading the notes page. Please try again later.", "Ok");
        }
    }

    private async void SaveNote(StrainsModel bindingcontext)
    {
        try
        {
            // When a saved note shares the picked item's Shortname, that note is edited. Otherwise
            // the search result itself is passed to the editor.
            var notes = await _firebaseService.GetStrainsNotesAsync();
            await NavigationService.PushNavigation(
                new MyNoteEdit(
                    notes.Exists(x => x.Shortname == bindingcontext.Shortname) ?
                    notes.Find(x => x.Shortname == bindingcontext.Shortname) :
                    bindingcontext, Noteedit_CallbackEvent)
            );
        }
        catch (Exception)
        {
            await DisplayAlert("Notes", "There was an issue loading the notes page. Please try again later.", "Ok");
        }
    }

    private async void Noteedit_CallbackEvent(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
        CallbackEvent?.Invoke(sender, e);
    }

    private void Reload_Clicked(object sender, EventArgs e)
    {
        // Re-checks connectivity and sets the offline panel and the search bar to opposite
        // visibility.
        if (Connectivity.NetworkAccess.Equals(NetworkAccess.Internet))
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

    private void MainSearchBar_OnSearchButtonPressed(object sender, EventArgs e)
    {
    }
}
