/*
 * Wraps the cross-platform Firebase auth plugin for sign-in, sign-up, sign-out, password reset and
 * reading the current user's email, uid and ID token. GetEmail, GetUID and GetFCMToken read
 * CurrentUser directly and so assume a signed-in user, while GetToken returns an empty string when
 * there is none. Google sign-in takes GoogleAuthService from the service container, signs in
 * through the native FirebaseAuth instance, and stores the token in Preferences under
 * "access_token". SignUp returns either a SignInResult value or a readable message.
 */
using Firebase.Auth;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Plugin.Firebase.Auth;
using Plugin.Firebase.Auth.Platforms.Android.Extensions;
using RaldeVex.Platforms.Android;
using elvotor.Enum;
using elvotor.Model;

namespace RaldeVex.Services.Firebase.Authenticator;
public class FirebaseAuthenticatorService
{
    public string GetEmail()
    {
        return CrossFirebaseAuth.Current.CurrentUser.Email;
    }

    /// <summary>
    /// Returns the current user's ID token, without the null-user check that GetToken makes.
    /// </summary>
    public async Task<string> GetFCMToken() {
        var result = await CrossFirebaseAuth.Current.CurrentUser.GetIdTokenResultAsync();
        return result.Token;
    }

    public async Task<string> GetToken()
    {
        var user = CrossFirebaseAuth.Current.CurrentUser;

        if (user == null)
        {
            return string.Empty;
        }

        var result = await user.GetIdTokenResultAsync();
        return result.Token;
    }

    public string GetUID()
    {
        return CrossFirebaseAuth.Current.CurrentUser.Uid;
    }

    public bool IsSignedIn()
    {
        var user = CrossFirebaseAuth.Current.CurrentUser;

        return user is not null;
    }

    public async Task<bool> LoginWithEmailAndPassword(string email, string password)
    {
        await CrossFirebaseAuth.Current.SignInWithEmailAndPasswordAsync(email, password);

        // Sign-in counts as successful only when the new user yields a non-empty ID token.
        var tokenResult = await CrossFirebaseAuth.Current.CurrentUser.GetIdTokenResultAsync();
        return !string.IsNullOrEmpty(tokenResult.Token);
    }

    public async Task Logout() {
        try {
            await CrossFirebaseAuth.Current.SignOutAsync();
        } catch (Exception e) {
            // Sign-out errors are shown in an alert instead of being rethrown, and the alert is
            // not awaited.
            Application.Current.MainPage.DisplayAlert("Error", e.Message, "Ok");
        }
    }

    public async Task ResetPassword(string email) {
        await CrossFirebaseAuth.Current.SendPasswordResetEmailAsync(email);
    }

    public async Task<string> SignUp(string email, string password) {
        try {
            var user = await CrossFirebaseAuth.Current.CreateUserAsync(email, password);
            // Success returns a SignInResult value; the error paths below return plain messages
            // instead.
            return user is not null ? SignInResult.Success : SignInResult.Failed;
        }
        catch (Plugin.Firebase.Core.Exceptions.FirebaseAuthException e) {

            // Only the email-in-use reason gets its own message; every other auth error shares the
            // generic one.
            if (e.Reason is Plugin.Firebase.Core.Exceptions.FIRAuthError.EmailAlreadyInUse) {
                return "Email already in use";
            }
            else {
                return "Sorry an error occurred";
            }
        }
        catch (Exception) {
            return "Sorry an error occurred";
        }
    }

    public async Task<string> SignInWithGoogle() {
        var googleAuthService = IPlatformApplication.Current?.Services.GetService<GoogleAuthService>();

        var authCredential = await googleAuthService.GetCredentialAsync();

        // Signs in with the native Android FirebaseAuth; ToAbstract then wraps the user in the
        // plugin's type so its token can be read.
        var result = await FirebaseAuth.Instance.SignInWithCredentialAsync(authCredential);

        var user = result.User.ToAbstract(result.AdditionalUserInfo);

        var token = await user.GetIdTokenResultAsync();

        if (!string.IsNullOrEmpty(token.Token)) {
            // The token is stored only when it is non-empty, so an earlier stored value stays
            // otherwise.
            Preferences.Set("access_token", token.Token);
        }

        return !string.IsNullOrEmpty(token.Token) ? SignInResult.Success : SignInResult.Failed;
    }

    public async Task<bool> SignInWithApple(AppleAccount account) {
        return false;
    }
}
