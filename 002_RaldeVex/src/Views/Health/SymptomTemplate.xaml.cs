/*
 * Shows the strains linked to the symptom held in BindingContext as a StrainsModel. Each
 * binding-context change runs Getinfo, which queries ParseManager by a column name derived from
 * the symptom's Shortname and fills listView. Any failure swaps the list for the no-internet
 * panel, and Reload_Clicked retries. Tapping a strain loads its full data and opens
 * StrainsTemplate. The notes button opens MyNoteEdit with a saved note for the same Shortname, or
 * with the symptom itself.
 */
using RaldeVex.AppConstants;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using elvotor.Services;
using elvotor;
using elvotor.Helpers;
using elvotor.Enum;
using elvotor.Converters;

namespace elvotor;

public partial class SymptomTemplate : ContentPage
{
    private readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
    private readonly ParseManager _parseManager = ServiceCollectionUtility.Resolve<ParseManager>();
    ConnectionService connectionService = new ConnectionService();
    public SymptomTemplate()
    {
        InitializeComponent();
        // Also called from OnAppearing, because layout.Height may not hold a measured value yet
        // while the constructor runs.
        AdjustListViewHeight();
        
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AdjustListViewHeight();

        // This only hides the list and never shows it again; Reload_Clicked restores it.
        if (!connectionService.isConnected())
        {
            nointernetstack.IsVisible = true;
            listView.IsVisible = false;
        }

        // Clearing the selection lets a user tap the same strain again after coming back, since
        // the selection event fires only on change.
        if (listView.SelectedItem != null)
        {
            listView.SelectedItem = null;
        }
        
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();   

        // Getinfo is async void, so it runs without being awaited each time the context is set.
        Getinfo();
    }

    void AdjustListViewHeight()
    {
        
        listView.HeightRequest = layout.Height;
    }

    async void SaveNote(object sender, EventArgs e)
    {
        try
        {
            var bindingcontext = BindingContext as StrainsModel;
            var mystrainnotes = await _firebaseService.GetStrainsNotesAsync();
            AnalyticsHelper.LogEvent(AnalyticsOptions.NoteSelected, AnalyticsOptions.SymptomTemplate, bindingcontext.Shortname);
            // Find returns the first saved note whose Shortname matches.
            if (mystrainnotes.Exists(x => x.Shortname == bindingcontext.Shortname))
            {
                var NavigateInfo = new MyNoteEdit(mystrainnotes.Find(x => x.Shortname == bindingcontext.Shortname));

                await Navigation.PushAsync(NavigateInfo);
            }
            else
            {
                var NavigateInfo = new MyNoteEdit(bindingcontext);

                await Navigation.PushAsync(NavigateInfo);
            }

        }
        catch
        {
            await DisplayAlert("Notes", "There was an issue loading the notes page. Please try again later.", "Ok");
        }
    }

    void Reload_Clicked(object sender, EventArgs e)
    {
        Getinfo();
        // These run right after Getinfo starts, so a later failure in its catch hides the list
        // again.
        nointernetstack.IsVisible = false;
        listView.IsVisible = true;
    }

    private async void Getinfo()
    {
        try
        {

            StrainsModel symptom = BindingContext as StrainsModel;
            var parsestrainmodels = await _parseManager.GetsymptomStrainAsync(SymptomsTermsList.ParseColumnName(symptom.Shortname));
            listView.ItemsSource = Version5ImageRemover.StrainVersion5ImageRemover(parsestrainmodels);
            // The spinner is hidden only on success and stays visible after a failure.
            Indicator.IsVisible = false;
        }
        catch (Exception)
        {
            listView.IsVisible = false;
            
                    nointernetstack.IsVisible = true;
                
        }
    }



    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        try
        {


            var strain = e.SelectedItem as StrainsModel;
            // The full record is fetched by name2 before analytics is logged and the page is
            // pushed.
            var navigateInfo = new StrainsTemplate(await _parseManager.GetCompleteSelectedStrainDataAsync(strain.name2));
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.SymptomTemplate, strain.name2);
            await Navigation.PushAsync(navigateInfo);



        }
        catch (Exception)
        {
            await DisplayAlert("Error", "Try selecting your strain again.", "Ok");

        }

    }
}
