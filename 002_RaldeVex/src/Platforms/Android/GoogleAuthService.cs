/*
 * Turns an Android Google sign-in into a Firebase AuthCredential. The constructor takes the
 * current activity, builds sign-in options that request an ID token, email, id and profile,
 * creates a client, and subscribes to MainActivity.ResultGoogleAuth. GetCredentialAsync launches
 * the sign-in activity and returns a task that completes only when that event fires. The handler
 * then completes the task with a credential built from the account's ID token, or cancels it. The
 * activity, options and client are static, so each new instance replaces them for every instance.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Firebase.Auth;
using Google.Apis.Auth;
using Google.Apis.Auth.OAuth2;
using Android.Gms.Auth.Api.SignIn;
using Plugin.Firebase.Auth;
using Plugin.Firebase.Auth.Platforms.Android.Extensions;
using Android.Gms.Auth.Api;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;

namespace RaldeVex.Platforms.Android;

public class GoogleAuthService
{
    public static Activity _activity;
    public static GoogleSignInOptions _gso;
    public static GoogleSignInClient _googleSignInClient;
    private TaskCompletionSource<AuthCredential> _tcs;

    public GoogleAuthService()
    {
        _activity = Platform.CurrentActivity;
        _gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestIdToken("YOUR_GOOGLE_OAUTH_CLIENT_ID.apps.googleusercontent.com")
                .RequestEmail()
                .RequestId()
                .RequestProfile()
                .Build();

        _googleSignInClient = GoogleSignIn.GetClient(_activity, _gso);

        // Each constructed instance adds its own handler to this static event.
        MainActivity.ResultGoogleAuth += MainActivity_ResultGoogleAuth;
    }

    public Task<AuthCredential> GetCredentialAsync()
    {
        // A new source on every call, so a result event completes only the most recent request.
        _tcs = new TaskCompletionSource<AuthCredential>();

        var signInIntent = _googleSignInClient.SignInIntent;
        // The request code is how MainActivity knows which result belongs to Google sign-in.
        _activity.StartActivityForResult(signInIntent, MainActivity.GoogleSignInRequestCode);


        return _tcs.Task;
    }

    private void MainActivity_ResultGoogleAuth(object? sender, (bool, GoogleSignInAccount) e)
    {
        if (e.Item1)
        {
            try
            {
                var account = e.Item2;

                // The second argument is the access token; only the ID token is passed.
                _tcs?.SetResult(GoogleAuthProvider.GetCredential(account.IdToken, null));
            }
            catch (Exception ex)
            {
                _tcs.SetException(ex);
            }
        }
        else
        {
            // A false flag cancels the awaited task whatever account came with it.
            _tcs?.SetCanceled();
        }
    }
}
