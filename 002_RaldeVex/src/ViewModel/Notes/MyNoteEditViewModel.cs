/*
 * Saves the strain passed in as a note through the Firebase database service. For users without
 * the in-app purchase, a new note is first checked against the free-use limit, and an upgrade
 * prompt and purchase flow may run. After a successful save, the page is popped from navigation
 * and CallbackEvent is raised so the opening page can react.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Maui.Alerts;
using RaldeVex.Services.Firebase.Database;
using elvotor;
using RaldeVex.Services.Navigation;
using RaldeVex.Views.Strains;
using Mopups.Services;
using RaldeVex.Views;
using elvotor.Helpers;
using RaldeVex.Utility;
using RaldeVex.AppConstants;

namespace RaldeVex.ViewModel.Notes
{
    public partial class MyNoteEditViewModel : ObservableObject
    {
        readonly FirebasDataBaseService firebaseService;
        readonly StrainsModel selectedStrain;

        /// <summary>
        /// Bound to the edit page; it starts as the same object that was passed in, so edits
        /// through the binding change selectedStrain, which is what gets saved.
        /// </summary>
        [ObservableProperty]
        StrainsModel strain;

        public MyNoteEditViewModel(FirebasDataBaseService firebaseService, StrainsModel selectedStrain, EventHandler @event)
        {
            this.firebaseService = firebaseService;
            this.selectedStrain = selectedStrain;
            // The caller's handler is attached here, so it is notified once the save finishes.
            CallbackEvent = @event;

            // Assigned through the generated backing field, so no PropertyChanged is raised during
            // construction.
            strain = this.selectedStrain;
        }

        public event EventHandler? CallbackEvent;

        [RelayCommand]
        async Task SaveNote()
        {

            var notes = await firebaseService.GetStrainsNotesAsync();

            var strain = (StrainsModel)this.selectedStrain;

            foreach (var x in notes)
            {
                if (x.Shortname == strain.Shortname)
                {
                    break;
                }
            }

            if (!Constants.InAppPurchased)
            {

                // Check if limit has been reached.
                var listofStrains = await firebaseService.GetStrainsNotesAsync();

                // A strain that already has a note is an update, not a new note, so it never
                // counts against the limit.
                bool exists = listofStrains.Exists(x => x.Shortname == strain.Shortname);

                // Example: with a limit of 3 and 3 saved notes, saving a fourth strain prompts;
                // re-saving one of those 3 does not.
                if (listofStrains.Count >= Constants.FreeUsesLimit && !exists)
                {
                    var inAppPurchase = await Application.Current.MainPage.DisplayAlert("Limit Reached", "If you’d like to save more Notes, please upgrade to save unlimited Strains and Notes.", "Upgrade", "Cancel");

                    if (!inAppPurchase)
                    {
                        return;
                    }

                    try
                    {
                        // The loading popup is closed in the finally block, so it is dismissed on
                        // every path, including the early return when the purchase fails.
                        await MopupService.Instance.PushAsync(new LoadingPage());
                        if (!await PurchaseInApp.InAppPurchase())
                        {
                            return;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        await MopupService.Instance.PopAsync();// End Loading popup.
                    }
                }
            }

            await firebaseService.PostStrainNoteAsync(strain);
            await NavigationService.PopNavigation();

            // Raised only after the save and the page pop, with null sender and args.
            CallbackEvent?.Invoke(null, null);
        }
        
    }
}
