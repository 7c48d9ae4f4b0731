/*
 * Shows the strains that help with the condition or symptom bound as the page's BindingContext,
 * and lets the user open a strain's details or the note for this item. Each BindingContext change
 * runs Getinfo, which picks the condition or the symptom query, passes the result through
 * Version5ImageRemover into the list, and shows either the list or the retry panel; the retry
 * button runs the same load again.
 */
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using elvotor.Enum;
using elvotor.Helpers;

namespace elvotor;

// The page of a condition or a symptom from the Health page: its description and the strains that help.
public partial class ConditionTemplate : ContentPage
{
    private readonly FirebasDataBaseService _firebaseService = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();
    private readonly ParseManager _parseManager = ServiceCollectionUtility.Resolve<ParseManager>();

    public ConditionTemplate()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Getinfo is async void, so this returns before the list is filled; any failure is handled
        // inside Getinfo, not here.
        Getinfo();
    }

    private async void Getinfo()
    {
        try
        {
            // A BindingContext that is not a StrainsModel leaves item null, and the Shortname read
            // below then throws into the catch, which shows the retry panel.
            var item = BindingContext as StrainsModel;
            // HealthPage lists conditions and symptoms together: a name that is no condition is a symptom.
            var condition = ConditionsTermsList.ParseColumnName(item.Shortname);
            var strains = condition != null
                ? await _parseManager.GetConditionStrainAsync(condition)
                : await _parseManager.GetsymptomStrainAsync(SymptomsTermsList.ParseColumnName(item.Shortname));
            listView.ItemsSource = Version5ImageRemover.StrainVersion5ImageRemover(strains);
            Indicator.IsVisible = false;
            nointernetstack.IsVisible = false;
            listView.IsVisible = true;
        }
        catch (Exception)
        {
            // Any exception lands here, a null item included, not only a lost connection;
            // Indicator is left as it was.
            listView.IsVisible = false;
            nointernetstack.IsVisible = true;
        }
    }

    private void Reload_Clicked(object sender, EventArgs e)
    {
        Getinfo();
    }

    private async void SaveNote(object sender, EventArgs e)
    {
        try
        {
            var item = BindingContext as StrainsModel;
            var notes = await _firebaseService.GetStrainsNotesAsync();
            AnalyticsHelper.LogEvent(AnalyticsOptions.NoteSelected, AnalyticsOptions.ConditionTemplate, item.Shortname);
            // The stored note whose Shortname matches the bound item is opened; with no match, the
            // bound item itself is passed to MyNoteEdit.
            await Navigation.PushAsync(new MyNoteEdit(notes.Find(x => x.Shortname == item.Shortname) ?? item));
        }
        catch
        {
            await DisplayAlert("Notes", "There was an issue loading the notes page. Please try again later.", "Ok");
        }
    }

    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        if (e.SelectedItem is not StrainsModel strain)
            return;
        try
        {
            var details = new StrainsTemplate(await _parseManager.GetCompleteSelectedStrainDataAsync(strain.name2));
            AnalyticsHelper.LogEvent(AnalyticsOptions.StrainSelected, AnalyticsOptions.ConditionTemplate, strain.name2);
            await Navigation.PushAsync(details);
        }
        catch (Exception)
        {
            await DisplayAlert("Error", "Try selecting your strain again.", "Ok");
        }
        // SelectedItemChanged fires only on a change, so clearing the selection lets the same row
        // be tapped again; this raises the event once more with null, which the type check at the
        // top ignores.
        listView.SelectedItem = null;
    }
}
