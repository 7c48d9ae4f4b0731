// Stands in for the Firebase Auth Android binding (Firebase.Auth) and Plugin.Firebase's Android extensions: Google credentials sign in to the accounts of the Plugin.Firebase stand-in.
using System;
using System.Threading.Tasks;
using Android.Gms.Auth.Api.SignIn;

namespace Firebase.Auth
{
    public class AuthCredential
    {
        public string Provider { get; init; }
        public string IdToken { get; init; }
    }

    public static class GoogleAuthProvider
    {
        /// <summary>
        /// The access token is dropped.
        /// </summary>
        public static AuthCredential GetCredential(string idToken, string accessToken) => new() { Provider = "google.com", IdToken = idToken };
    }

    public class FirebaseUser
    {
        public string Uid { get; init; }
        public string Email { get; init; }
    }

    public interface IAdditionalUserInfo
    {
        bool IsNewUser { get; }
        string ProviderId { get; }
    }

    public interface IAuthResult
    {
        FirebaseUser User { get; }
        IAdditionalUserInfo AdditionalUserInfo { get; }
    }

    class AdditionalUserInfo : IAdditionalUserInfo
    {
        public bool IsNewUser { get; init; }
        public string ProviderId { get; init; }
    }

    class AuthResult : IAuthResult
    {
        public FirebaseUser User { get; init; }
        public IAdditionalUserInfo AdditionalUserInfo { get; init; }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth Instance { get; } = new();

        /// <summary>
        /// No token signature is checked: the email is read from the token's payload and signed in
        /// through the local AccountStore, and a token whose email cannot be read throws at once
        /// instead of giving a faulted Task.
        /// </summary>
        public Task<IAuthResult> SignInWithCredentialAsync(AuthCredential credential)
        {
            var email = GoogleIdToken.EmailOf(credential?.IdToken)
                ?? throw new Plugin.Firebase.Core.Exceptions.FirebaseAuthException(Plugin.Firebase.Core.Exceptions.FIRAuthError.Undefined, "The supplied auth credential is malformed.");
            var (uid, mail, isNew) = Plugin.Firebase.Auth.AccountStore.SignInWith(email, credential.Provider);
            return Task.FromResult<IAuthResult>(new AuthResult
            {
                User = new FirebaseUser { Uid = uid, Email = mail },
                AdditionalUserInfo = new AdditionalUserInfo { IsNewUser = isNew, ProviderId = credential.Provider },
            });
        }
    }
}

namespace Plugin.Firebase.Auth.Platforms.Android.Extensions
{
    public static class FirebaseUserExtensions
    {
        public static IFirebaseUser ToAbstract(this global::Firebase.Auth.FirebaseUser user, global::Firebase.Auth.IAdditionalUserInfo additionalUserInfo = null) =>
            user == null ? null : AccountStore.UserOf(user.Uid);
    }
}
