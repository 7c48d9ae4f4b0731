// Stands in for Google Play services sign-in (Android.Gms.Auth.Api.SignIn): the account picker asks for the Google account's email on the console.
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Microsoft.Maui.Controls;

namespace Android.Gms.Auth.Api
{
    // The namespace exists for the files that import it.
    internal static class ApiNamespace { }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions
    {
        public static GoogleSignInOptions DefaultSignIn { get; } = new();
        public string ServerClientId { get; private set; }

        public class Builder
        {
            readonly GoogleSignInOptions options = new();
            /// <summary>
            /// The options passed in are ignored; the builder starts from empty options.
            /// </summary>
            public Builder(GoogleSignInOptions options) { }
            public Builder RequestIdToken(string serverClientId) { options.ServerClientId = serverClientId; return this; }
            /// <summary>
            /// RequestEmail, RequestId and RequestProfile change nothing here.
            /// </summary>
            public Builder RequestEmail() => this;
            public Builder RequestId() => this;
            public Builder RequestProfile() => this;
            public GoogleSignInOptions Build() => options;
        }
    }

    public class GoogleSignInAccount
    {
        public string Email { get; set; }
        public string IdToken { get; set; }
    }

    public class GoogleSignInClient
    {
        internal const string SignInAction = "com.google.android.gms.auth.GOOGLE_SIGN_IN";
        internal const string AccountExtra = "googleSignInAccount";

        /// <summary>
        /// Instead of the Play services account chooser, the intent's handler prompts for an email
        /// on the app's main page.
        /// </summary>
        public Intent SignInIntent => new Intent(SignInAction) { Handler = PickAccount };

        // The account picker: the email typed on the console is the account; nothing typed cancels.
        static async Task<(Result, Intent)> PickAccount()
        {
            var page = Microsoft.Maui.Controls.Application.Current?.MainPage;
            var email = page == null ? null
                : await page.DisplayPromptAsync("Choose an account", "Google account email", "OK", "Cancel");
            if (string.IsNullOrWhiteSpace(email))
                return (Result.Canceled, null);
            return (Result.Ok, new Intent().PutExtra(AccountExtra, email.Trim()));
        }
    }

    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }
    }

    public static class GoogleSignIn
    {
        /// <summary>
        /// The activity and the options are both ignored.
        /// </summary>
        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new();

        public static Task<GoogleSignInAccount> GetSignedInAccountFromIntentAsync(Intent data)
        {
            var email = data?.GetStringExtra(GoogleSignInClient.AccountExtra);
            if (string.IsNullOrEmpty(email))
                return Task.FromException<GoogleSignInAccount>(new ApiException("12501: sign in cancelled"));
            return Task.FromResult(new GoogleSignInAccount { Email = email, IdToken = GoogleIdToken.For(email) });
        }
    }

    // An unsigned token whose payload names the account, read back by the Firebase stand-in.
    internal static class GoogleIdToken
    {
        static string Encode(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public static string For(string email) =>
            Encode("{\"alg\":\"none\"}") + "." + Encode(Newtonsoft.Json.JsonConvert.SerializeObject(new { iss = "accounts.google.com", email })) + ".";

        public static string EmailOf(string idToken)
        {
            var part = idToken?.Split('.') is { Length: >= 2 } p ? p[1].Replace('-', '+').Replace('_', '/') : null;
            if (part == null) return null;
            part = part.PadRight(part.Length + (4 - part.Length % 4) % 4, '=');
            return (string)Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(part)))["email"];
        }
    }
}
