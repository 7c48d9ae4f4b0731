/*
 * Runs the first screen, offering log in, sign up, or skipping sign-up. Both sign-up and skip ask
 * for an age confirmation first. Accepting the skip stores the first-run flag as true, and the
 * next instance reads that flag to hide the skip option. Neither sign-up path reaches Firebase
 * here.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;
using elvotor.Views;
using System.Threading.Tasks;

namespace RaldeVex.ViewModel
{
    public partial class SignInPageViewModel : ObservableObject
    {

        /// <summary>
        /// With no stored key the default false makes this true, so skip is shown on first run. The
        /// value is read only when the instance is built.
        /// </summary>
        [ObservableProperty]
        bool skipForNowVisible = !Preferences.Default.Get(AppConstants.Constants.AppSignUpFirstRun, false);


        [RelayCommand]
        async Task LogIn()
        {
            await Services.Navigation.NavigationService.PushNavigation(Utility.ServiceCollectionUtility.Resolve<LogInPage>());
        }

        [RelayCommand]
        async Task SignUp()
        {
            // Declining the prompt does nothing, and the sign-up page is pushed only on "Accept".
            if (await Services.Messaging.MessagingService.Ask("Are you 21 or older?", "By using this app you are confirming that you are at least 21 years of age or older", "Accept", "Cancel"))
                await Services.Navigation.NavigationService.PushNavigation(new SignUpPage());
        }

        [RelayCommand]
        async Task SkipLableForNow()
        {
            // Two confirmations run in sequence, and declining either one leaves the flag unset
            // and the page unchanged.
            if (await Services.Messaging.MessagingService.Ask("Are you 21 or older?", "By using this app you are confirming that you are at least 21 years of age or older", "Accept", "Cancel"))
            {
                if (await Services.Messaging.MessagingService.Ask("Are you sure?", "Don't let your precious data be confined to your device! By signing up, you ensure your information is securely stored in the cloud.\r\nSelecting 'Yes' confirms your agreement to our Terms of Use and Privacy Policy found in the Sign Up\tpage.", "Accept", "Cancel"))
                {
                    Services.Messaging.MessagingService.ShowMessage("", "Sign up anytime from the side menu on the home page.");
                    // The flag is written only when the key is absent, so an existing stored value
                    // is left as it is.
                    if (!Preferences.Default.ContainsKey(AppConstants.Constants.AppSignUpFirstRun))
                    { Preferences.Default.Set(AppConstants.Constants.AppSignUpFirstRun, true); }

                    // The shell opens without any sign-in, and the message above points the user
                    // to the side menu for signing up later.
                    Services.Navigation.NavigationService.ReplaceCurrentMainPage(new AppShell());
                }
            }
        }

    }
}
