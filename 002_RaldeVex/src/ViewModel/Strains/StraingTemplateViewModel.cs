/*
 * Backs one strain's view by tracking whether the strain is saved (through the save icon's file
 * name) and the strain's rating. Generated commands handle saving and unsaving, rating, sharing
 * and note editing. Each command reads fresh data from FirebasDataBaseService, matching saved
 * strains and notes by Shortname and ratings by name2. Saving beyond the free limit without the
 * purchase asks the user to upgrade and runs the purchase behind a loading popup before posting.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Mopups.Services;
using elvotor;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Messaging;
using RaldeVex.Services.Navigation;
using RaldeVex.Views;

namespace RaldeVex.ViewModel.Strains
{
    public partial class StraingTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// The two files the save button switches between; SaveIconImage shows the unsaved one
        /// until CheckIsBookmarked runs.
        /// </summary>
        const string SaveIcon = "saveicon.png";
        const string SaveIconFilled = "saveicon_filled.png";

        readonly FirebasDataBaseService _firebaseService;

        [ObservableProperty]
        StrainsModel strain;

        [ObservableProperty]
        string saveIconImage = SaveIcon;

        [ObservableProperty]
        double rating;

        /// <summary>
        /// Assigns the backing field directly, so no change notification fires during construction.
        /// </summary>
        public StraingTemplateViewModel(StrainsModel strain, FirebasDataBaseService firebaseService)
        {
            this.strain = strain;
            _firebaseService = firebaseService;
        }

        [RelayCommand]
        async Task CheckIsBookmarked()
        {
            var strainlist = await _firebaseService.GetStrainsAsync();
            // Shows the filled icon when any saved strain has the same Shortname.
            SaveIconImage = strainlist.Exists(x => x.Shortname == Strain.Shortname) ? SaveIconFilled : SaveIcon;
        }

        [RelayCommand]
        async Task CheckRating()
        {
            // Only loads the stored rating; posting a changed rating happens in RatingChanged.
            Rating = await _firebaseService.GetStrainRatingAsync(Strain.name2);
        }

        [RelayCommand]
        async Task SaveStrain()
        {
            try
            {
                var strainlist = await _firebaseService.GetStrainsAsync();
                var saved = strainlist.Find(x => x.Shortname == Strain.Shortname);
                // Works as a toggle: an already saved strain is deleted and the method returns
                // before any limit check.
                if (saved != null)
                {
                    await _firebaseService.DeleteStrainAsync(saved);
                    SaveIconImage = SaveIcon;
                    return;
                }

                // Runs on every new save attempt, before the limit check.
                RatingManager.ShowRatingCheck();

                // Counts the saved strains read above. Once the count reaches FreeUsesLimit, a
                // user without the purchase is asked to upgrade, and declining ends without
                // saving.
                if (!Constants.InAppPurchased && strainlist.Count >= Constants.FreeUsesLimit)
                {
                    if (!await MessagingService.Ask("Limit Reached", "If you’d like to save more Strains, please upgrade to save unlimited Strains and Notes.", "Upgrade", "Cancel"))
                    {
                        return;
                    }

                    try
                    {
                        // The popup is popped in finally, so it closes whether the purchase
                        // succeeds, fails or throws; an unsuccessful purchase returns without
                        // saving.
                        await MopupService.Instance.PushAsync(new LoadingPage());
                        if (!await PurchaseInApp.InAppPurchase())
                        {
                            return;
                        }
                    }
                    finally
                    {
                        await MopupService.Instance.PopAsync();
                    }
                }

                // The saved copy carries a score of 0, and this also resets the bound Strain
                // object's score; ratings are stored separately through PostStrainRatingAsync.
                Strain.ratingscore = 0;
                await _firebaseService.PostSavedStrainAsync(Strain);
                SaveIconImage = SaveIconFilled;
            }
            catch
            {
                // Any exception in the flow, including one from the purchase or the popup, ends
                // here with this single generic message.
                MessagingService.ShowMessage("Error", "There was an issue saving the strain. Please try again later. If the error continues, delete the app and reinstall");
            }
        }

        [RelayCommand]
        async Task RatingChanged()
        {
            // Copies the UI rating into the strain before posting, so the in-memory strain keeps
            // the new score as well.
            Strain.ratingscore = Rating;
            await _firebaseService.PostStrainRatingAsync(Strain);
        }

        [RelayCommand]
        async Task ShareStrain()
        {
            // Shares the store address along with a line naming the strain by its Shortname.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = PlatformHelper.AppStoreLink,
                Text = "Check out the strain " + Strain.Shortname + " on ElvoTor!",
                Title = Strain.Shortname
            });
        }

        [RelayCommand]
        async Task SaveNote()
        {
            try
            {
                var notes = await _firebaseService.GetStrainsNotesAsync();
                var saved = notes.Find(x => x.Shortname == Strain.Shortname);
                // Opens the editor with the stored note when one exists for this Shortname, and
                // otherwise with the strain itself as the start of a new note.
                await NavigationService.PushNavigation(new MyNoteEdit(saved ?? Strain));
            }
            catch
            {
                MessagingService.ShowMessage("Notes", "There was an issue loading the notes page. Please try again later.");
            }
        }
    }
}
