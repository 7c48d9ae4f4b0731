/*
 * Drives the login screen through three sign-in routes: email and password, Google, and Apple
 * through a platform service found with DependencyService. Each route swaps the main page for a
 * new AppShell on success and shows a message on failure. The email and password routes depend on
 * the bound Email and Password fields, which ValidateEmailAndPassword checks before any network
 * call.
 */
using System;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using elvotor.Services;
using System.Threading.Tasks;
using elvotor.Enum;
using CommunityToolkit.Mvvm.ComponentModel;
using elvotor.Helpers;
using elvotor.Model;
using Microsoft.Maui.Networking;

namespace RaldeVex.ViewModel
{
    public partial class LogInViewModel : ObservableObject
    {

        readonly Services.Firebase.Authenticator.FirebaseAuthenticatorService _firebase;

        [ObservableProperty]
        string email;

        [ObservableProperty]
        string password;



        public LogInViewModel(Services.Firebase.Authenticator.FirebaseAuthenticatorService firebase)
        {
            _firebase = firebase;
            // Starting both fields at empty strings keeps them non-null until binding fills them,
            // and validation still treats empty as missing.
            Email = "";
            Password = "";
        }

        [RelayCommand]
        async Task LogIn()
        {
            try
            {
                // Only null or empty values are rejected, so an email of spaces passes this check
                // and reaches the call below as an empty string after Trim.
                if (!ValidateEmailAndPassword())
                {
                    Services.Messaging.MessagingService.ShowMessage("Missing Fields","The email or password field is missing. Please fill out all the fields to log in.");
                    return;
                }

                // Only the email is trimmed, and the password is sent exactly as typed, so leading
                // or trailing spaces count.
                var successLogin = await _firebase.LoginWithEmailAndPassword(Email.Trim(), Password);
                if (successLogin)
                {
                    Services.Navigation.NavigationService.ReplaceCurrentMainPage(new AppShell());
                }
                else
                {
                    Services.Messaging.MessagingService.ShowMessage("Authentication Failed", "The email or password is incorrect. Please try again.");
                }
            }
            catch (Exception)
            {
                // Any exception from validation, the Firebase call or navigation ends here with
                // one generic message, and the exception itself is discarded.
                Services.Messaging.MessagingService.ShowMessage("Error!", "There was an error to log in");
            }
        }

        [RelayCommand]
        async Task GoogleSignIn()
        {
            try
            {
                    var result = await _firebase.SignInWithGoogle();
                    // Only SignInResult.Success navigates, and every other result value gets the
                    // same retry message.
                    if (result == SignInResult.Success)
                    {
                        Services.Navigation.NavigationService.ReplaceCurrentMainPage(new AppShell());
                    }
                    else
                    {
                        Services.Messaging.MessagingService.ShowMessage("Gmail","Failed to log into Gmail. Please try again.");
                    }
                }
            catch (Exception)
            {
                // Unlike the other failure paths, this one shows the alert on the current main
                // page directly and awaits it.
                await Application.Current.MainPage.DisplayAlert("Error", "Could not sign in. Please try again.", "Ok");
            }
        }

        [RelayCommand]
        async Task AppleSignIn()
        {
            // Only the Apple route checks connectivity first. The other two routes rely on their
            // catch blocks when a call fails.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Application.Current.MainPage.DisplayAlert("No Internet Connection", "Please connect to the internet to sign in.", "Ok");
                return;
            }
            var appleAccount =
                    await DependencyService.Get<elvotor.Services.IAppleSignInService>().SignInAsync();
            // A null account from the platform service is treated as a failed sign-in and goes to
            // the generic error alert in the else branch.
            if (appleAccount != null)
            {
                var result = await _firebase.SignInWithApple(appleAccount);

                if (result)
                {
                    Services.Navigation.NavigationService.ReplaceCurrentMainPage(new AppShell());
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Authentication Failed", "The email or password is incorrect. Please try again.", "Ok");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Could not sign in. Please try again.", "Ok");
            }
        }

        /// <summary>
        /// Returns false when either field is null or empty. Whitespace-only values count as
        /// filled.
        /// </summary>
        private bool ValidateEmailAndPassword()
        {
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
            {
                return false;
            }

            return true;
        }
    }
}
