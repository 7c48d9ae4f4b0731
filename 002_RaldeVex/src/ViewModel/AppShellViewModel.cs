/*
 * Backs the app shell's menu. The sign-in state is read once in the constructor to choose the
 * log-in or log-out label. The logout command signs the user out if needed and then makes a
 * resolved LogInPage the new root. The purchase commands hand off to PurchaseInApp.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using elvotor.Helpers;
using elvotor.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using RaldeVex.ViewModel.Base;

namespace RaldeVex.ViewModel
{
    public partial class AppShellViewModel : BaseViewModel
    {
        readonly Services.Firebase.Authenticator.FirebaseAuthenticatorService _firebase;
        readonly Services.Firebase.Database.FirebasDataBaseService _firebaseService = Utility.ServiceCollectionUtility.Resolve<Services.Firebase.Database.FirebasDataBaseService>();

        [ObservableProperty]
        string logOutLoginText;

        public AppShellViewModel(Services.Firebase.Authenticator.FirebaseAuthenticatorService firebase)
        {
            _firebase = firebase;

            // The label is computed only here, and nothing in this class updates it after Logout
            // runs.
            LogOutLoginText = _firebase.IsSignedIn() ? "Log out" : "Log In";
        }

        [RelayCommand]
        async Task Logout()
        {
            if (_firebase.IsSignedIn())
            {
                await _firebase.Logout();
            }
            // This runs whether or not anyone was signed in, so the same command also serves the
            // "Log In" label by going to the login page.
            Services.Navigation.NavigationService.ReplaceCurrentMainPage(new NavigationPage(Utility.ServiceCollectionUtility.Resolve<LogInPage>()));


        }

        [RelayCommand]
        async Task InAppPurchase()
        {
           await PurchaseInApp.InAppPurchase();
        }

        [RelayCommand]
        async Task RestoreInAppPurchase()
        {
            await PurchaseInApp.RestorePurchase();
        }
    }
}
