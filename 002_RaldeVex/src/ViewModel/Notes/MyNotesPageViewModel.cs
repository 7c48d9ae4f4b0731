/*
 * Backs the notes list page: it loads saved strain notes from Firebase into a bindable collection,
 * supports pull-to-refresh and deleting a note, and opens the quick-add page. A toast confirms
 * when that page reports a saved note.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Maui.Alerts;
using RaldeVex.Services.Firebase.Database;
using System.Collections.ObjectModel;
using elvotor;
using RaldeVex.Utility;
using RaldeVex.Services.Navigation;
using elvotor.Views;
using elvotor.Bindings;

namespace RaldeVex.ViewModel.Notes
{
    public partial class MyNotesPageViewModel : ObservableObject
    {

        /// <summary>
        /// Resolved from the service container when the view model is created.
        /// </summary>
        readonly FirebasDataBaseService firebasData = ServiceCollectionUtility.Resolve<FirebasDataBaseService>();

        /// <summary>
        /// Stays null until GetNotesAsync first runs; each load replaces the whole collection.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<StrainsModel> notes;

        [ObservableProperty]
        bool isRefreshing;

        [RelayCommand]
        async Task AddNote()
        {
            var note = new QuickNoteAddPage();
            // Shows the "Note Saved!" toast when the add page raises its callback.
            note.CallbackEvent += QuickNoteAddPage_CallbackEvent;
            await NavigationService.PushNavigation(note);
        }

        [RelayCommand]
        async Task DeleteNote(StrainsModel strain)
        {
            // The remote delete runs first, so if it throws, the item stays in the list.
            await firebasData.DeleteStrainNoteAsync(strain);

            // The bound collection is changed on the UI thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Notes.Remove(strain);
            });
        }

        [RelayCommand]
        async Task Refresh()
        {
            try
            {
                IsRefreshing = true;
                await GetNotesAsync();
            }
            finally
            {
                // Reset in finally, so the refresh indicator stops even if loading fails.
                IsRefreshing = false;
            }
        }

        public async Task GetNotesAsync()
        {
            var notes = await firebasData.GetStrainsNotesAsync();
            Notes = new ObservableCollection<StrainsModel>(notes);
        }

        void QuickNoteAddPage_CallbackEvent(object sender, EventArgs e)
        {
            XFToast.ShortMessage("Note Saved!");
        }
    }
}
