/*
 * Lets the user request a password reset email. The page checks connectivity, calls ResetPassword
 * on the Firebase authenticator taken from the service container, confirms with an alert and pops
 * back to the previous page. Any failure shows one generic alert and the user stays on the page.
 */
using System;
using Microsoft.Maui.Controls;
using elvotor.Helpers;
using Microsoft.Maui.Controls.Xaml;
using elvotor.Services;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Utility;

namespace elvotor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        /// <summary>
        /// Created once for each page instance.
        /// </summary>
        ConnectionService connectionService = new ConnectionService();
        public ForgotPasswordPage()
        {
            InitializeComponent();
            // With the navigation bar hidden, LogIn_Tapped is the page's own way back.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void LogIn_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        async void Send_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // When offline, the method returns early and the user stays on the page.
                if (!connectionService.isConnected())
                {
                    await DisplayAlert("No Internet Connection", "Please connect to the internet to reset password.", "Ok");
                    return;
                }
                // Whitespace is trimmed from the entry. If Text is null, the call throws and the
                // code ends up in the catch below.
                await  ServiceCollectionUtility.Resolve<FirebaseAuthenticatorService>().ResetPassword(TextEntry.Text.Trim());
                await DisplayAlert("Email has been sent!", "We’ve just sent you a confirmation code to your email. Please follow the instructions to reset your email and log in to the app with your new password.", "Ok");
                // Reached only after the reset call and the confirmation alert succeed.
                await Navigation.PopAsync();
            }
            catch (Exception e1)
            {
                // Every exception in the try block, whether from resolving the service, the reset
                // call or navigation, leads to this same alert.
                await DisplayAlert("Email Link Not Sent", "There was an issue with sending a link to your email to reset your password. Please try again.", "Ok");
            }
        }
    }
}
