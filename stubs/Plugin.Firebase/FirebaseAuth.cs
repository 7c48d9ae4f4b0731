// Stands in for Plugin.Firebase.Auth: accounts kept in a JSON file in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Microsoft.Maui.Storage;
using Plugin.Firebase.Core.Exceptions;
using StandIn.Device;

namespace Plugin.Firebase.Core.Exceptions
{
    public enum FIRAuthError { Undefined, InvalidEmail, EmailAlreadyInUse, WeakPassword, WrongPassword, UserNotFound, NetworkError }

    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(FIRAuthError reason, string message) : base(message) => Reason = reason;
        public FIRAuthError Reason { get; }
    }
}

namespace Plugin.Firebase.Auth
{
    public interface IAuthTokenResult
    {
        string Token { get; }
    }

    public interface IFirebaseUser
    {
        string Uid { get; }
        string Email { get; }
        Task<IAuthTokenResult> GetIdTokenResultAsync();
    }

    public interface IFirebaseAuth
    {
        IFirebaseUser CurrentUser { get; }
        Task<IFirebaseUser> CreateUserAsync(string email, string password);
        Task<IFirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password);
        Task SendPasswordResetEmailAsync(string email);
        Task SignOutAsync();
    }

    public static class CrossFirebaseAuth
    {
        public static IFirebaseAuth Current { get; } = new FirebaseAuthImplementation();
    }

    class AuthTokenResult : IAuthTokenResult
    {
        public string Token { get; set; }
    }

    class PluginFirebaseUser : IFirebaseUser
    {
        public string Uid { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Firebase issues signed JWT ID tokens, but this stub's token is the uid, a dot and 32
        /// random hex characters made at sign-in, read back from the accounts file, and it is null
        /// once the account is no longer in that file.
        /// </summary>
        public Task<IAuthTokenResult> GetIdTokenResultAsync() =>
            Task.FromResult<IAuthTokenResult>(new AuthTokenResult { Token = AccountStore.Load().Find(Uid)?.Token });
    }

    class FirebaseAuthImplementation : IFirebaseAuth
    {
        public IFirebaseUser CurrentUser => AccountStore.Load().Current;

        public Task<IFirebaseUser> CreateUserAsync(string email, string password)
        {
            AccountStore.ThrowIfOffline();
            var store = AccountStore.Load();
            if (string.IsNullOrWhiteSpace(email) || !Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                throw new FirebaseAuthException(FIRAuthError.InvalidEmail, "The email address is badly formatted.");
            if (store.FindByEmail(email) != null)
                throw new FirebaseAuthException(FIRAuthError.EmailAlreadyInUse, "The email address is already in use by another account.");
            if (password == null || password.Length < 6)
                throw new FirebaseAuthException(FIRAuthError.WeakPassword, "The password must be 6 characters long or more.");
            var account = store.Add(email.Trim(), "password");
            account.SetPassword(password);
            store.SignIn(account);
            return Task.FromResult(store.Current);
        }

        public Task<IFirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            AccountStore.ThrowIfOffline();
            var store = AccountStore.Load();
            var account = store.FindByEmail(email)
                ?? throw new FirebaseAuthException(FIRAuthError.UserNotFound, "There is no user record corresponding to this identifier.");
            if (!account.CheckPassword(password))
                throw new FirebaseAuthException(FIRAuthError.WrongPassword, "The password is invalid or the user does not have a password.");
            store.SignIn(account);
            return Task.FromResult(store.Current);
        }

        public Task SendPasswordResetEmailAsync(string email)
        {
            AccountStore.ThrowIfOffline();
            var store = AccountStore.Load();
            var account = store.FindByEmail(email)
                ?? throw new FirebaseAuthException(FIRAuthError.UserNotFound, "There is no user record corresponding to this identifier.");
            account.PasswordResetSent = DateTime.UtcNow;
            store.Save();
            // This stub sends no email, unlike Firebase, which mails a reset link. The request is
            // only stamped on the account, saved, and written to the device log.
            DeviceLog.Report("[email] password reset link sent to " + account.Email);
            return Task.CompletedTask;
        }

        public Task SignOutAsync()
        {
            var store = AccountStore.Load();
            store.CurrentUid = null;
            store.Save();
            return Task.CompletedTask;
        }
    }

    // The accounts file, read and written on each call so that it follows the data folder.
    class AccountStore
    {
        public class Account
        {
            public string Uid { get; set; }
            public string Email { get; set; }
            public string Provider { get; set; }
            public string Salt { get; set; }
            public string PasswordHash { get; set; }
            public string Token { get; set; }
            public DateTime? PasswordResetSent { get; set; }

            static string Hash(string salt, string password) =>
                Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));

            public void SetPassword(string password)
            {
                Salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
                PasswordHash = Hash(Salt, password);
            }

            public bool CheckPassword(string password) =>
                PasswordHash != null && password != null && Hash(Salt, password) == PasswordHash;
        }

        public List<Account> Accounts { get; set; } = new();
        public string CurrentUid { get; set; }

        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "firebase-auth.json");

        /// <summary>
        /// This stub never detects a real connection: NetworkError comes only when the
        /// RALDEVEX_OFFLINE environment variable is exactly "1", whatever the device's actual
        /// connectivity.
        /// </summary>
        public static void ThrowIfOffline()
        {
            if (Environment.GetEnvironmentVariable("RALDEVEX_OFFLINE") == "1")
                throw new FirebaseAuthException(FIRAuthError.NetworkError, "A network error has occurred.");
        }

        public static AccountStore Load() =>
            File.Exists(FilePath) ? JsonConvert.DeserializeObject<AccountStore>(File.ReadAllText(FilePath)) ?? new() : new();

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public Account Find(string uid) => Accounts.FirstOrDefault(a => a.Uid == uid);

        public Account FindByEmail(string email) =>
            Accounts.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        public Account Add(string email, string provider)
        {
            var account = new Account { Uid = Guid.NewGuid().ToString("N").Substring(0, 28), Email = email, Provider = provider };
            Accounts.Add(account);
            return account;
        }

        public void SignIn(Account account)
        {
            account.Token = account.Uid + "." + Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            CurrentUid = account.Uid;
            Save();
        }

        [JsonIgnore]
        public IFirebaseUser Current =>
            Find(CurrentUid) is { } a ? new PluginFirebaseUser { Uid = a.Uid, Email = a.Email } : null;

        // Sign-in through another provider (Google): the account is made on first use.
        public static (string Uid, string Email, bool IsNew) SignInWith(string email, string provider)
        {
            ThrowIfOffline();
            var store = Load();
            var account = store.FindByEmail(email);
            var isNew = account == null;
            account ??= store.Add(email.Trim(), provider);
            store.SignIn(account);
            return (account.Uid, account.Email, isNew);
        }

        public static IFirebaseUser UserOf(string uid) =>
            Load().Find(uid) is { } a ? new PluginFirebaseUser { Uid = a.Uid, Email = a.Email } : null;
    }
}
