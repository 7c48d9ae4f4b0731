/*
 * Backs the dashboard page: LoadDashboard syncs Firebase data, sets the strain of the day, builds
 * the carousels and posts the stored poll answer, awaiting each step in turn. Syncing uploads
 * local strains, notes and ratings missing from Firebase until one full pass succeeds, which the
 * SyncFinished preference records. After that, or when the user is signed out, the local databases
 * are copied into the Firebase service's local caches instead. The generated SingleStrainView and
 * Carousels properties update the bound view.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using RaldeVex.AppConstants;
using RaldeVex.Helpers;
using RaldeVex.Model;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Navigation;
using RaldeVex.Services.Pages;
using elvotor;
using elvotor.Helpers;
using elvotor.ViewModel;

namespace RaldeVex.ViewModel.Home
{
    public partial class DashboardPageViewModel : ObservableObject
    {
        readonly DashboardService service;
        readonly FirebaseAuthenticatorService _firebase;
        readonly FirebasDataBaseService _firebaseDataBaseService;

        [ObservableProperty]
        private StrainsModel _singleStrainView;

        [ObservableProperty]
        private ObservableCollection<CarouselViewCell> _carousels = new();

        public DashboardPageViewModel(DashboardService service, FirebasDataBaseService firebaseDataBaseService, FirebaseAuthenticatorService firebase)
        {
            _firebaseDataBaseService = firebaseDataBaseService;
            _firebase = firebase;
            this.service = service;
        }


        /// <summary>
        /// The attribute generates CarouselItemSelectedCommand, which pushes a StrainsTemplate for
        /// the chosen strain onto the navigation stack.
        /// </summary>
        [RelayCommand]
        async Task CarouselItemSelected(StrainsModel carousel)
        {
            await NavigationService.PushNavigation(new StrainsTemplate(carousel));
        }

        public async Task LoadDashboard(CancellationToken cancellationToken)
        {
            // Cancellation is checked only here; once the first step starts, the rest run to
            // completion whatever the token does.
            cancellationToken.ThrowIfCancellationRequested();
            await UpdateFirebaseDatabasesAsync();
            await InitStrainOfDay();
            await PopulateDashboard();
            await SaveCannabisUseQuestion();
        }

        public async Task UpdateFirebaseDatabasesAsync()
        {
            _firebaseDataBaseService.ReinitializeConnection();
            if (_firebase.IsSignedIn())
            {
                // A full upload runs while the first-run flag is present or SyncFinished is not
                // yet true. The flag is removed before the attempt, so only the unset SyncFinished
                // keeps retries going, and a failed pass is tried again on the next load. Either
                // way this path returns before the cache copy below.
                if (Preferences.ContainsKey(Constants.AppSignUpFirstRun) || !Preferences.Default.Get("SyncFinished", false))
                {
                    Preferences.Remove(Constants.AppSignUpFirstRun);
                    if (await SyncFinished())
                    {
                        Preferences.Set("SyncFinished", true);
                    }
                    return;
                }
            }

            // Reached when signed out or once sync has finished: local strains, notes and ratings
            // are handed to the Firebase service's local caches.
            await _firebaseDataBaseService.PostSavedStrainsToLocalCache(await App.Database.GetItemsAsync());
            await _firebaseDataBaseService.PostStrainNotesToLocalCache(await App.NotesDB.GetItemsAsync());
            await _firebaseDataBaseService.PostStrainRatingsToLocalCache(await App.StrainRateDB.GetRatingsAsync());
        }

        async Task<bool> SyncFinished()
        {
            // The three uploads run in order and stop at the first failure, so a later step runs
            // only if the earlier ones returned true.
            var result = await InitializeStrainsFirebaseDatabaseAsync();

            if (result)
            {
                result = await InitializeStrainNotesFirebaseDatabaseAsync();
            }

            if (result)
            {
                result = await InitializeStrainRatingsFirebaseDatabaseAsync();
            }

            return result;
        }

        async Task<bool> InitializeStrainsFirebaseDatabaseAsync()
        {
            try
            {
                var savedStrains = await _firebaseDataBaseService.GetStrainsAsync();
                var dbStoreLocalStrainsRecords = await App.Database.GetItemsAsync();
                // An empty local list means there is nothing to upload, which counts as success.
                if (dbStoreLocalStrainsRecords?.Count < 1)
                {
                    return true;
                }

                // Local strains are matched to Firebase strains by name2, and only those without a
                // match are posted. Any exception makes this step fail, and with it the whole sync
                // pass.
                var localData = dbStoreLocalStrainsRecords.Where(s => !savedStrains.Any(ss => ss.name2 == s.name2));
                var localDataStrainsModel = localData.ToArray();
                if (localDataStrainsModel.Length >= 0)
                {
                    await _firebaseDataBaseService.PostStrainsAsync(localDataStrainsModel);
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        async Task<bool> InitializeStrainNotesFirebaseDatabaseAsync()
        {
            try
            {
                var savedStrains = await _firebaseDataBaseService.GetStrainsNotesAsync();
                var strainNotes = await App.NotesDB.GetItemsAsync();
                if (strainNotes?.Count < 1)
                {
                    return true;
                }

                // Notes are matched by Shortname rather than name2.
                var localData = strainNotes.Where(s => !savedStrains.Any(ss => ss.Shortname == s.Shortname)).ToList();
                if (localData.Count >= 0)
                {
                    await _firebaseDataBaseService.PostStrainNotesAsync(localData);
                }

                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        async Task<bool> InitializeStrainRatingsFirebaseDatabaseAsync()
        {
            try
            {
                var savedStrains = await _firebaseDataBaseService.GetStrainRatingStrains();
                var ratings = await App.StrainRateDB.GetRatingsAsync();
                // A null or empty ratings list counts as success, and nothing is posted.
                if (ratings == null || ratings.Count() < 1)
                {
                    return true;
                }

                // Ratings are matched to Firebase entries by name2.
                var localData = ratings.Where(s => !savedStrains.Any(ss => ss.name2 == s.name2)).ToList();
                if (localData.Count >= 0)
                {
                    await _firebaseDataBaseService.PostStrainRatingsAsync(localData);
                }

                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        async Task PopulateDashboard()
        {
            var strainDictionary = await DashboardRecommendation.CalculateSuggestedStrains();
            // Each dictionary entry becomes one carousel, with the key as its title and the
            // strains as its items. Assigning a new collection raises the change notice for the
            // bound view.
            Carousels = new ObservableCollection<CarouselViewCell>(strainDictionary.Select(strain => new CarouselViewCell { Title = strain.Key, ItemSource = strain.Value }));
        }

        async Task InitStrainOfDay()
        {
            SingleStrainView = await service.SetStrainOfDay();
        }

        async Task SaveCannabisUseQuestion()
        {
            try
            {
                // The answer is posted until one post succeeds: the flag is set only when the post
                // returns a non-null result. Exceptions are swallowed, so a failed post neither
                // stops the dashboard load nor blocks a retry on the next load.
                if (Preferences.Default.Get("CannabisUseQuestion", false))
                {
                    return;
                }

                var CannabisUseQuestionSelectedOption = StorageHelper.ReadLocalVariableInt(Constants.PollQuestionOptionSelected);
                var cannabisUseModel = new PollQuestion() { CannabisUses = CannabisUseQuestionSelectedOption };
                var result = await _firebaseDataBaseService.PostCannabisUsesAsync(cannabisUseModel);

                if (result != null)
                {
                    Preferences.Default.Set("CannabisUseQuestion", true);
                }
            }
            catch (Exception exp)
            {

            }
        }
    }
}
