using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using RaldeVex.ViewModel;        // Your SignUpPageViewModel
using RaldeVex.Utility;         // ServiceCollectionUtility
using elvotor.Helpers;             // SignUpPromptManager
using elvotor.Controls;           // WPTextEntry
using RaldeVex.AppConstants;    // Constants (for colors, etc.)

namespace elvotor.Views
{
    public partial class SignUpPage : ContentPage
    {
        public SignUpPage()
        {
            try
            {
                // Initialize XAML-based UI
                InitializeComponent();

                // Disable default nav bar on this page
                NavigationPage.SetHasNavigationBar(this, false);

                // Resolve the ViewModel from your DI container 
                BindingContext = ServiceCollectionUtility.Resolve<SignUpPageViewModel>();
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Tap on "Terms of Use" text
        async void Terms_Tapped(object sender, EventArgs e)
        {
            // Event handlers must return void, so async void is the only way to await here.
            await SignUpPromptManager.ShowTerms();
        }

        // Tap on "Privacy Policy" text
        async void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            await SignUpPromptManager.ShowPrivacyPolicy();
        }

        /// <summary>
        /// Check if the user is 21+ and if they agreed to Terms. 
        /// </summary>
        private async Task<bool> AgeAndTermsValidation()
        {
            // DisplayAlert returns true only for "Yes" (the accept button), so dismissing with
            // "No" counts as under age. This prompt always comes before the checkbox check.
            bool isOfAge = await DisplayAlert(
                "Are you 21 or older?",
                "By using this app you are confirming that you are at least 21 years of age or older.",
                "Yes",
                "No"
            );

            // Declining ends validation silently, with no second alert.
            if (!isOfAge)
            {
                return false;
            }

            // Only reached after age is confirmed, so an unticked box costs the user two dialogs.
            if (!TermsCheckbox.IsChecked)
            {
                await DisplayAlert(
                    "Missing Field",
                    "You must agree to the Terms of Use before continuing.",
                    "Ok"
                );
                return false;
            }

            return true;
        }
    }
}
