/*
 * Backs the list of the user's saved strains. LoadStrains pulls the saved strains and the stored
 * ratings from the Firebase service, copies each matching rating onto its strain by name2, and
 * swaps in a new Strains collection. DeleteStrain removes one entry and then reloads the whole
 * list from the database instead of editing it locally. The other two commands only push pages:
 * the detail template for a chosen strain, or the quick-add page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using elvotor;
using RaldeVex.AppConstants;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Messaging;
using RaldeVex.Services.Navigation;
using RaldeVex.Utility;
using RaldeVex.Views;
using RaldeVex.Views.Strains;


namespace RaldeVex.ViewModel.Strains
{
    public partial class MyStrainViewModel : ObservableObject
    {
        private readonly FirebasDataBaseService firebaseService;

        [ObservableProperty]
        private ObservableCollection<StrainsModel> strains;

        public MyStrainViewModel(FirebasDataBaseService firebase)
        {
            firebaseService = firebase;
            // Starts empty so bindings have a collection before LoadStrains first runs.
            Strains = new ObservableCollection<StrainsModel>();
        }

        [RelayCommand]
        async Task SelectStrain(StrainsModel strain)
        {            
            await NavigationService.PushNavigation(new StrainsTemplate(strain));
        }

        [RelayCommand]
        async Task DeleteStrain(StrainsModel strain)
        {
            await firebaseService.DeleteStrainAsync(strain);
            await LoadStrains();
        }

        [RelayCommand]
        async Task LoadStrains()
        {
            // Assigns a new collection instead of changing the old one, so the generated setter
            // raises one change notification for the whole list.
            Strains = await GetInformationList();
        }

        [RelayCommand]
        async Task AddToList()
        {
            await NavigationService.PushNavigation(new QuickStrainAddPage());
        }

        private async Task<ObservableCollection<StrainsModel>> GetInformationList()
        {
            var strains = await firebaseService.GetStrainsAsync();
            // Load StrainRating objects and convert to a dictionary
            var strandRatingList = await firebaseService.GetStrainRatingStrains();
            var strainRatings = strandRatingList.ToDictionary(r => r.name2); // Assuming name2 is unique

            // Match ratings with strains
            foreach (var strain in strains)
            {
                // A strain with no rating under the same name2 keeps whatever ratingavailable and
                // ratingscore it was loaded with.
                if (strainRatings.TryGetValue(strain.name2, out var matchedRating))
                {
                    strain.ratingavailable = true;
                    strain.ratingscore = matchedRating.ratingscore; // Copy rating score
                }
            }
            return new ObservableCollection<StrainsModel>(strains);
        }

    }

}
