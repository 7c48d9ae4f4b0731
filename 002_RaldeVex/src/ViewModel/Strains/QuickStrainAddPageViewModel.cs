/*
 * Searches strain data through ParseManager and saves a picked strain to Firebase. Each change to
 * SearchTerm queues a search on the current thread's dispatcher. The search drops its result if
 * the term changed while it was waiting, so only the latest term fills Strains. Picking an item
 * checks the saved count against the free limit and rejects a duplicate Shortname before posting
 * the strain and popping the page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Dispatching;
using elvotor;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using RaldeVex.Services.Connectivity;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Messaging;
using RaldeVex.Services.Navigation;
using RaldeVex.Utility;
using RaldeVex.Views;


namespace RaldeVex.ViewModel.Strains
{
    public partial class QuickStrainAddPageViewModel : ObservableObject
    {
        private readonly ParseManager parser = ServiceCollectionUtility.Resolve<ParseManager>();

        private readonly FirebasDataBaseService firebase = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();

        [ObservableProperty]
        private string searchTerm = string.Empty;
        
        [ObservableProperty]
        private ObservableCollection<StrainsModel> strains = new();

        [ObservableProperty]
        private bool noInternetConnection;

        [ObservableProperty]
        private bool searchBarVisiable = true;

        partial void OnSearchTermChanged(string value)
        {
            // Runs on every change to the term, including when it becomes empty, since only
            // SearchPress checks for an empty term.
            Dispatcher.GetForCurrentThread().Dispatch(async () => await LoadCompleteSingleOilAsync());
        }

        [RelayCommand]
        private async Task SearchPress()
        {
            if (string.IsNullOrEmpty(SearchTerm))
                return;

            await LoadCompleteSingleOilAsync();
        }

        [RelayCommand]
        private async Task OnItemSelected(StrainsModel strain)
        {
            // Check if the limit is reached
            var strainslocal = await firebase.GetStrainsAsync();
            if (strainslocal.Count >= Constants.FreeUsesLimit)
            {
                // Declining ends the selection here with nothing saved.
                var confirm = await MessagingService.Ask("Limit Reached", "If you’d like to save more Strains, please upgrade to save unlimited Strains and Notes.", "Upgrade", "Cancel");
                if (!confirm) return;
            }

            //get strain from parse
            var selected = await parser.GetCompleteSelectedStrainDataAsync(strain.name2);

            //check if strain is already existing
            if (strainslocal.Any(s => s.Shortname == selected.Shortname))
            {
                MessagingService.ShowMessage("Strain already saved", "This strain is already saved in your collection.");
                return;
            }
                       
            RatingManager.ShowRatingCheck();
            // Resets the score so the saved copy starts unrated, whatever score the parser
            // returned.
            selected.ratingscore = 0;
            //save strain to firebase
            await firebase.PostStrainsAsync(new[] { selected });
            MessagingService.ShowMessage("Strain saved", "Strain saved!");

            await NavigationService.PopNavigation();
        }

        [RelayCommand]
        private void Reload()
        {
            // Both flags follow IsConnected in opposite senses: when connected the search bar
            // shows, and when offline the no-connection state shows instead.
            NoInternetConnection = !InternetConnectionService.IsConnected;
            SearchBarVisiable = InternetConnectionService.IsConnected;
        }

        private async Task<bool> LoadCompleteSingleOilAsync()
        {
            var searchTerm = SearchTerm;
            var completeList = await parser.GetCompleteSingleOilAsync(searchTerm);
            // Example: typing "ab" then "abc" starts two fetches; if the "ab" fetch finishes after
            // the term is already "abc", its list is discarded here and false is returned, so an
            // older result can't overwrite a newer one.
            if (searchTerm != SearchTerm)
                return false;
            Strains = new ObservableCollection<StrainsModel>(completeList);
            return true;
        }
    }
}
