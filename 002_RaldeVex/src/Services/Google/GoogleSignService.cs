/*
 * Records an action to run after a successful login and turns a sign-in result string into either
 * an error message or that action. AuthenticateAsync only stores the callback and returns true,
 * and HandleSingUpResult later reads it.
 */
using CommunityToolkit.Maui.Alerts;
using System.Reactive;
using System.Reactive.Linq;
using Plugin.Firebase.Auth;
using elvotor.Enum;
using RaldeVex.ViewModel;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Messaging;

namespace RaldeVex.Services.Google
{
    public class GoogleSignService
    {
        public GoogleSignService()
        {

        }

        private Action? callback;
        public async Task<bool> AuthenticateAsync(Action? callbackAfterLogin)
        {

            try
            {
                callback = callbackAfterLogin;
                return true;
            }
            catch (Exception ex)
            {
                return false;
               
            }


        }

        private async Task HandleSingUpResult(String result)
        {
            if (result != SignInResult.Success && !string.IsNullOrEmpty(result))
            {
                MessagingService.ShowMessage("Error", result);


            }
            else
            {
                // Reached when result equals Success or is null or empty; with non-empty
                // constants, an empty result shows the generic message and Success runs the stored
                // callback, if any.
                if (result != SignInResult.Success && result != SignInResult.Failed && string.IsNullOrEmpty(result))
                {

                    MessagingService.ShowMessage("Error", "Could not create the account. Please try again.");

                }
                else
                {
                    callback?.Invoke();

                

                }

            }
        }

    }



}
