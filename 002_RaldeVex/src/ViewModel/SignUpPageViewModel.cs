/*
 * Backs a sign-up page offering email and password registration through
 * FirebaseAuthenticatorService, Google and Apple sign-in, and links to the log-in page, terms and
 * privacy policy. SignUp runs its checks in order: required fields and password match, then an age
 * prompt, then the terms checkbox, then the service call, stopping at the first failure. Every
 * successful path replaces the main page with AppShell. Failures show a message or alert and leave
 * the user on this page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Google;
using RaldeVex.Services.Messaging;
using RaldeVex.Services.Navigation;
using elvotor.Helpers;
using elvotor.Services;
using elvotor.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using elvotor;
using elvotor.Enum;
using elvotor.Model;

namespace RaldeVex.ViewModel
{
    public partial class SignUpPageViewModel : ObservableObject
    {
        private readonly FirebaseAuthenticatorService firebaseAuthenticator;

        [ObservableProperty]
        private string email;

        [ObservableProperty]
        private string password;

        [ObservableProperty]
        private string reenterPassword;

        [ObservableProperty]
        private bool isTermChecked;

        public SignUpPageViewModel(FirebaseAuthenticatorService firebase, GoogleSignService googleSign)
        {
            firebaseAuthenticator = firebase;
        }

        [RelayCommand]
        private async Task LogIn()
        {
            await NavigationService.PushNavigation(new LogInPage());
        }

        [RelayCommand]
        private async Task SignUp()
        {
            // Field checks come first, so the age prompt appears only once the fields are filled
            // and the passwords match.
            if (!SingUpValidation())
            {
                return;
            }

            if (!await AgeAndTermsValidation())
            {
                return;
            }

            // The returned bool is not used here; navigation or the error message happens inside
            // HandleSingUpResult.
            HandleSingUpResult(await firebaseAuthenticator.SignUp(Email, Password));
        }

        [RelayCommand]
        private async Task SignUpWithGoogle()
        {
            try
            {
                // Any result other than SignInResult.Success shows the Gmail message, while a
                // thrown exception shows the generic alert instead.
                if (await firebaseAuthenticator.SignInWithGoogle() == SignInResult.Success)
                {
                    NavigationService.ReplaceCurrentMainPage(new AppShell());
                }
                else
                {
                    MessagingService.ShowMessage("Gmail", "Failed to log into Gmail. Please try again.");
                }
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Could not sign in. Please try again.", "Ok");
            }
        }

        [RelayCommand]
        private async Task AppleSignIn()
        {
            // This path checks connectivity before starting Apple sign-in; the Google path has no
            // such check here.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Application.Current.MainPage.DisplayAlert("No Internet Connection",
                    "Please connect to the internet to sign in.", "Ok");
                return;
            }

            var appleSignAccount = await DependencyService.Get<IAppleSignInService>().SignInAsync();
            // A null account from the platform service gives the generic alert; an account
            // Firebase rejects gives the "incorrect" alert.
            if (appleSignAccount != null)
            {
                if (await firebaseAuthenticator.SignInWithApple(appleSignAccount))
                    NavigationService.ReplaceCurrentMainPage(new AppShell());
                else
                    await Application.Current.MainPage.DisplayAlert("Authentication Failed",
                        "The email or password is incorrect. Please try again.", "Ok");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Could not sign in. Please try again.", "Ok");
            }
        }
        [RelayCommand]
        private async Task ShowTerms()
        {
            await SignUpPromptManager.ShowTerms();
        }

        [RelayCommand]
        private async Task ShowPrivacyPolicy()
        {
            await SignUpPromptManager.ShowPrivacyPolicy();
        }

        private bool SingUpValidation()
        {
            // Null and empty values fail, but whitespace-only values pass this check.
            if (string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(ReenterPassword) || string.IsNullOrEmpty(Email))
            {
                MessagingService.ShowMessage("Missing Fields", "Please fill out all the fields");
                return false;
            }

            // Ordinal, case-sensitive comparison, so "Secret" and "secret" count as different.
            if (Password != ReenterPassword)
            {
                MessagingService.ShowMessage("Passwords do not match",
                    "Please make sure the password matches on both fields.");
                return false;
            }

            return true;
        }

        private async Task<bool> AgeAndTermsValidation()
        {
            // Choosing Cancel returns false without any further message.
            var ageValidationResult =
                await MessagingService.Ask("Are you 21 or older?",
                    "By using this app you are confirming that you are at least 21 years of age or older", "Accept", "Cancel");
            if (ageValidationResult)
            {
                // The terms check happens only after Accept, so a user who has not ticked the box
                // answers the age prompt on every attempt before seeing this message.
                if (!IsTermChecked)
                {
                    MessagingService.ShowMessage("Missing Field", "You must agree to the Terms of Use before continuing");
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The result is a string: Success opens AppShell, Failed or a null or empty result shows a
        /// generic message, and any other string is shown as-is as the error text.
        /// </summary>
        private bool HandleSingUpResult(string result)
        {
            if (result == SignInResult.Success)
            {
                NavigationService.ReplaceCurrentMainPage(new AppShell());
                return true;
            }
            else
            {
                if (result == SignInResult.Failed || string.IsNullOrEmpty(result))
                {
                    MessagingService.ShowMessage("Error", "Could not create the account");
                    return false;
                }
                else
                {
                    MessagingService.ShowMessage("Error", result);
                    return false;
                }
            }
        }
    }
}
