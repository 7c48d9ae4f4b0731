/*
 * Receives the result of the Google sign-in screen and republishes it through a static event that
 * sign-in code can subscribe to.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Auth.Api.SignIn;

namespace RaldeVex
{
    /// <summary>
    /// The listed configuration changes are handled by the running activity instead of recreating
    /// it.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        /// <summary>
        /// Results with any other request code pass through to base only.
        /// </summary>
        public const int GoogleSignInRequestCode = 9001;

        /// <summary>
        /// Static, so subscribers outlive any one activity and must unsubscribe themselves. The
        /// pair is success and account.
        /// </summary>
        public static event EventHandler<(bool, GoogleSignInAccount)> ResultGoogleAuth;

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == GoogleSignInRequestCode)
            {
                try
                {
                    // A failed or cancelled sign-in throws here, and the catch reports false with
                    // no account.
                    var account = await GoogleSignIn.GetSignedInAccountFromIntentAsync(data);
                    ResultGoogleAuth?.Invoke(this, (true, account));
                }
                catch (Exception)
                {
                    ResultGoogleAuth?.Invoke(this, (false, null));
                }
            }
        }
    }
}
