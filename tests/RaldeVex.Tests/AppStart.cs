using Android.Runtime;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using StandIn.Device;

namespace RaldeVex.Tests;

// The app's start as Program does it: Android launches MainApplication and MainActivity, then the device shows the App's page.
static class AppStart
{
    // A new phone: a fresh data folder, online. App opens its device databases once a process: they are emptied.
    public static string NewPhone(string name)
    {
        // A new, uniquely named folder on every call, so phones never share data.
        var folder = Directory.CreateTempSubdirectory($"raldevex-{name}-").FullName;
        Environment.SetEnvironmentVariable("RALDEVEX_DATA", folder);
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        // Task.Run keeps the awaits off the caller's context while Wait blocks on them.
        Task.Run(async () =>
        {
            foreach (var s in await App.Database.GetItemsAsync()) await App.Database.DeleteItemAsync(s);
            foreach (var s in await App.NotesDB.GetItemsAsync()) await App.NotesDB.DeleteItemAsync(s);
        }).Wait();
        return folder;
    }

    public static ConsoleDevice Start()
    {
        // Each start is a new process on the phone: the keys that App suffixes with the version start again from their prefixes.
        Constants.popupversion = "popupversion";
        Constants.AppOpenedCount = "AppOpenedCount";
        Constants.CurrentVersionStrainSaves = "CurrentVersionStrainSaves";
        // Runs on every start, before the app is launched.
        UiLoop.Main.Attach();
        var app = AndroidLauncher.Launch(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), new MainActivity());
        return new ConsoleDevice(app).Start();
    }

    // Onboarding seen and the poll answered: the app opens on the welcome page, or on the tabs when signed in.
    public static void PastOnboarding()
    {
        StorageHelper.SaveLocalVariable(Constants.AppOnBoardingScreenSeen, true);
        StorageHelper.SaveLocalVariable(Constants.AppOnBoardingChatSeen, true);
        StorageHelper.SaveLocalVariable(Constants.PollQuestionOptionSelected, 2);
    }

    // The welcome page's "Skip for now" (age, terms) opens the tabs.
    public static ConsoleDevice SkipToTabs()
    {
        PastOnboarding();
        var device = Start();
        // Goes by the label's handle and not by its text. The answers are the age question, "Are
        // you sure?" and the closing notice.
        device.Tap("SkipForNowLabel");
        device.Answer("Accept");
        device.Answer("Accept");
        device.Answer("Ok");
        return device;
    }
}
