/*
 * Counts each call as one save for the current version in preferences, then once the app has been
 * opened at least three times shows a single "Enjoying ElvoTor?" dialog and asks the store for a
 * review if the user taps "Yes". A preferences flag stops the prompt from showing again across
 * launches, and a static field stops it within one process.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using RaldeVex;
using RaldeVex.AppConstants;
using Plugin.StoreReview;

namespace elvotor.Helpers
{
    public static class RatingManager
    {
        /// <summary>
        /// Lives only in memory, so it is false again after each process restart; the preferences
        /// flag is what lasts across launches.
        /// </summary>
        static bool ShowedPrompt;
        
        public static async Task ShowRatingCheck()
        {
            int currentVersiontotalStrainSaves;
            
            // The first call stores 1; each later call reads the stored count and writes it back
            // one higher, e.g. 4 becomes 5. This runs even when the prompt is skipped below.
            if (!Preferences.ContainsKey(Constants.CurrentVersionStrainSaves))
            {
                currentVersiontotalStrainSaves = 1;
                Preferences.Set(Constants.CurrentVersionStrainSaves,1);
            }
            else
            {
                currentVersiontotalStrainSaves = Convert.ToInt32(Preferences.Get(Constants.CurrentVersionStrainSaves,1));
                currentVersiontotalStrainSaves++;
                Preferences.Set(Constants.CurrentVersionStrainSaves, currentVersiontotalStrainSaves);
            }
            
            // Returns 0 when the key is missing.
            var openedCount = StorageHelper.ReadLocalVariableInt(Constants.AppOpenedCount);

            if (Preferences.ContainsKey(Constants.popupversion) || ShowedPrompt)
            {
                return;
            }
            else
            {
                if (openedCount >= 3)
                {
                    try
                    {
                        // Set before the dialog, so a "No" answer, or an exception from the dialog
                        // or review request, still blocks any later prompt.
                        Preferences.Set(Constants.popupversion, true);
                        if (await Application.Current.MainPage.DisplayAlert("", $"Enjoying ElvoTor?",
                                "Yes",
                                "No"))
                        {
                            await CrossStoreReview.Current.RequestReview(false);
                            Preferences.Set(Constants.popupversion, true);
                        }
                        // Skipped if anything above throws, because the catch below ignores the
                        // exception.
                        ShowedPrompt = true;
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }
    }
}
