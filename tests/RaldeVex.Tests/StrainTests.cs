using Android.Runtime;
using elvotor;
using elvotor.Helpers;
using Plugin.InAppBilling;
using RaldeVex.AppConstants;
using StandIn.Device;
using Xunit;

namespace RaldeVex.Tests;

// The tabs (A12-A23): skip for now opens AppShell; dashboard, strain list, filters, A-Z and strain details, through App as MauiProgram builds it on the console device.
public class StrainTests
{
    readonly string folder = Directory.CreateTempSubdirectory("raldevex-tabs-").FullName;
    readonly ConsoleDevice device;

    public StrainTests()
    {
        Environment.SetEnvironmentVariable("RALDEVEX_DATA", folder);
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        device = SkipToTabs();
    }

    // Onboarding seen and the poll answered: the welcome page's "Skip for now" (age, terms) opens the tabs.
    static ConsoleDevice SkipToTabs()
    {
        StorageHelper.SaveLocalVariable(Constants.AppOnBoardingScreenSeen, true);
        StorageHelper.SaveLocalVariable(Constants.AppOnBoardingChatSeen, true);
        StorageHelper.SaveLocalVariable(Constants.PollQuestionOptionSelected, 2);
        UiLoop.Main.Attach();
        var app = AndroidLauncher.Launch(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), new MainActivity());
        var device = new ConsoleDevice(app).Start();
        device.Tap("SkipForNowLabel");
        device.Answer("Accept");
        device.Answer("Accept");
        device.Answer("Ok");
        return device;
    }

    // The handle of the first screen line that holds the text.
    string Handle(string text)
    {
        var line = device.Screen().Split('\n').First(l => l.Contains(text));
        return line.Substring(line.IndexOf('[') + 1, line.IndexOf(']') - line.IndexOf('[') - 1);
    }

    string Alert => Dialog.Open.LastOrDefault()?.ToString() ?? "";

    [Fact]
    public void A12_GetFullAccessFromTheMenu_TheStoreAnswersUnpaid()
    {
        device.Menu();
        device.Tap(Handle("Get full access"));
        Assert.Contains("The purchase was not completed.", Alert);
        device.Answer("Ok");
        Assert.False(Constants.InAppPurchased);
    }
}
