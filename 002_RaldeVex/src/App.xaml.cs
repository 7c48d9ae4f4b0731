/*
 * Sets up the app at launch and picks its first page. The constructor registers services, makes
 * the storage keys version-specific and configures the Parse client. It then bumps a launch
 * counter and walks a fixed order of checks (onboarding, chat onboarding, poll, then sign-in
 * state), stopping at the first one that picks a page. Three local database files are opened
 * lazily through static properties shared by the whole app. OnStart later rechecks a stored Apple
 * sign-in and sends the user back to the login page if that credential is revoked or not found.
 */
using RaldeVex.Services.Navigation;
using elvotor;
using elvotor.Views;
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using elvotor.Helpers;
using elvotor.Interfaces;
using Syncfusion.Licensing;
using System.Runtime.ExceptionServices;
using elvotor.Services;
using RaldeVex.Services.Firebase.Authenticator;
using System.Windows.Input;
using RaldeVex.AppConstants;
using RaldeVex.Utility;

namespace RaldeVex
{
    public partial class App : Application
    {
        /// <summary>
        /// Key under which the Apple user id is kept in SecureStorage; OnStart reads it and removes
        /// it when the credential is no longer valid.
        /// </summary>
        public const string AppleUserIdKey = "AppleUserIdKey";
        public const string LoggedInKey = "LoggedIn";

        /// <summary>
        /// Apple user id last read from SecureStorage in OnStart; when it is null or empty, no
        /// Apple credential check is made.
        /// </summary>
        string userId;

        static EssentialOilsDatabase database;

        /// <summary>
        /// Created on first access and then reused for the rest of the process; NotesDB and
        /// StrainRateDB below follow the same pattern with their own files.
        /// </summary>
        public static EssentialOilsDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new EssentialOilsDatabase(new FileHelper().GetLocalFilePath("savedstrainDB.db3"));
                }
                return database;
            }
        }

        static NotesDatabase notesdatabase;

        public static NotesDatabase NotesDB
        {
            get
            {
                if (notesdatabase == null)
                {
                    notesdatabase = new NotesDatabase(new FileHelper().GetLocalFilePath("savednotesDB.db3"));
                }
                return notesdatabase;
            }
        }

        static StrainRatingDatabase strainratingdatabase;

        public static StrainRatingDatabase StrainRateDB
        {
            get
            {
                if (strainratingdatabase == null)
                {
                    strainratingdatabase = new StrainRatingDatabase(new FileHelper().GetLocalFilePath("savedratingsDB.db3"));
                }
                return strainratingdatabase;
            }
        }

        public App(LogInPage logIn, FirebaseAuthenticatorService auth)
        {
            InitializeComponent();
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;

            // Force light mode only
            Application.Current!.UserAppTheme = AppTheme.Light;

            // Register into the service provider
            DependencyService.Register<IChatService, ChatService>();
            DependencyService.Register<IAppleSignInService, AppleSignInService>();

            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Appending the app version to these key names gives each release its own counters and
            // flags, so values saved under a previous version's key are not read.
            Constants.popupversion += AppInfo.Current.VersionString;
            Constants.AppOpenedCount += AppInfo.Current.VersionString;
            Constants.CurrentVersionStrainSaves += AppInfo.Current.VersionString;

            Parse.ParseClient.Initialize(new Parse.ParseClient.Configuration
            {
                ApplicationID = Constants.ApplicationId,
                Key = Constants.Key,
                ServerURI = "https://parseapi.back4app.com/",
                VersionInfo = Parse.ParseClient.Configuration.VersionInformation.Inferred,
            });

            // Counts launches for this version: the first launch stores 1, and on the third launch
            // the stored 2 is read and 3 is written.
            if (!StorageHelper.ExistLocalVariable(Constants.AppOpenedCount))
            {
                StorageHelper.SaveLocalVariable(Constants.AppOpenedCount, 1);
            }
            else
            {
                StorageHelper.SaveLocalVariable(Constants.AppOpenedCount, StorageHelper.ReadLocalVariableInt(Constants.AppOpenedCount) + 1);
            }

            // The first launch marks both onboarding flags as seen and shows the full onboarding.
            // A device that already has this flag but not the chat flag gets only
            // OnboardingPage(true). Each return stops the later checks from replacing MainPage.
            if (!StorageHelper.ExistLocalVariable(Constants.AppOnBoardingScreenSeen))
            {
                StorageHelper.SaveLocalVariable(Constants.AppOnBoardingScreenSeen, true);
                StorageHelper.SaveLocalVariable(Constants.AppOnBoardingChatSeen, true);
                MainPage = new NavigationPage(new OnboardingPage(false));
                return;
            }

            if (!StorageHelper.ExistLocalVariable(Constants.AppOnBoardingChatSeen))
            {
                StorageHelper.SaveLocalVariable(Constants.AppOnBoardingChatSeen, true);
                MainPage = new NavigationPage(new OnboardingPage(true));
                return;
            }

            // This constructor never writes the poll key, so the poll page appears on each launch
            // until that key exists.
            if (!StorageHelper.ExistLocalVariable(Constants.PollQuestionOptionSelected))
            {
                MainPage = new NavigationPage(new PollQuestionPage());
                return;
            }

            if (auth.IsSignedIn())
            {
                // MainPage is set through the main-thread queue here, so the shell is assigned
                // after the constructor returns instead of during it.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    MainPage = new AppShell();
                });
            }
            else
            {
                MainPage = new NavigationPage(new SignInPage());
            }
        }

        private void CurrentDomain_FirstChanceException(object? sender, FirstChanceExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Declared async void, so it runs after startup without being awaited, and the page swap
        /// below can replace whatever page the constructor chose.
        /// </summary>
        protected override async void OnStart()
        {
            IAppleSignInService? appleSignInService = DependencyService.Get<IAppleSignInService>();
            if (appleSignInService is not null)
            {
                userId = await SecureStorage.GetAsync(AppleUserIdKey);

                // Skipped when the platform reports Apple sign-in as unavailable or no Apple user
                // id was stored.
                if (appleSignInService.IsAvailable && !string.IsNullOrEmpty(userId))
                {
                    var credentialState = await appleSignInService.GetCredentialStateAsync(userId);

                    // Authorized leaves the session alone, and any state not listed also falls
                    // through with no action.
                    switch (credentialState)
                    {
                        case elvotor.Model.AppleSignInCredentialState.Authorized:
                            // Credential is valid. No additional action necessary
                            break;

                        case elvotor.Model.AppleSignInCredentialState.Revoked:
                        case elvotor.Model.AppleSignInCredentialState.NotFound:
                            // Credential is invalid. Clear any stored Apple ID info & send them to the login screen
                            SecureStorage.Remove(AppleUserIdKey);
                            // Clearing the id and the logged-in flag before navigating means the
                            // next OnStart finds no id and skips this check.
                            Preferences.Set(LoggedInKey, false);

                            NavigationService.ReplaceCurrentMainPage(new NavigationPage(ServiceCollectionUtility.Resolve<LogInPage>()));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing runs on backgrounding or resume; the Apple credential check happens only in
        /// OnStart.
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
