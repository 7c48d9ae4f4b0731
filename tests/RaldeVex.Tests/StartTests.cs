using Android.Runtime;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using StandIn.Device;
using Xunit;

// The device's data folder is a process-wide setting: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaldeVex.Tests;

// The start (A1), the onboarding carousel (A2) and the poll question (A3), through App as MauiProgram builds it on the console device.
public class StartTests
{
    readonly string folder = Directory.CreateTempSubdirectory("raldevex-start-").FullName;

    public StartTests()
    {
        Environment.SetEnvironmentVariable("RALDEVEX_DATA", folder);
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
    }

    // As Program does: Android launches MainApplication and MainActivity, then the device shows the App's page.
    static ConsoleDevice Start()
    {
        UiLoop.Main.Attach();
        var app = AndroidLauncher.Launch(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), new MainActivity());
        return new ConsoleDevice(app).Start();
    }

    static void NextThroughOnboarding(ConsoleDevice device, int slides)
    {
        for (var i = 0; i < slides; i++)
            device.Tap("nextbutton");
    }

    [Fact]
    public void A1_FirstRunShowsOnboarding_LaterRunsGoToThePollQuestionThenTheWelcomePage()
    {
        var device = Start();
        Assert.Contains("(slide 1 of 4)", device.Screen());
        Assert.Contains("Find vetted & lab tested cannabis strains nearby!", device.Screen());

        Assert.Contains("How do you use cannabis?", Start().Screen());

        StorageHelper.SaveLocalVariable(Constants.PollQuestionOptionSelected, 0);
        var screen = Start().Screen();
        Assert.Contains("<Log In>", screen);
        Assert.Contains("<Sign Up>", screen);
        Assert.Contains("SKIP FOR NOW", screen);
    }

    [Fact]
    public void A2_NextThroughTheSlidesReachesThePollQuestion()
    {
        var device = Start();
        NextThroughOnboarding(device, 3);
        Assert.Contains("(slide 4 of 4)", device.Screen());
        Assert.Contains("Check lab results for the strains you're buying!", device.Screen());

        device.Tap("nextbutton");
        Assert.Contains("How do you use cannabis?", device.Screen());
    }

    [Fact]
    public void A2_OnlyTheChatOnboardingUnseen_ShowsJustTheChatSlide()
    {
        Preferences.Set(Constants.AppOnBoardingScreenSeen, true);
        var device = Start();
        var screen = device.Screen();
        Assert.Contains("Find vetted & lab tested cannabis strains nearby!", screen);
        Assert.DoesNotContain("slide", screen);
        Assert.True(Preferences.Get(Constants.AppOnBoardingChatSeen, false));

        device.Tap("nextbutton");
        Assert.Contains("How do you use cannabis?", device.Screen());
    }

    [Fact]
    public void A3_TheAnswerIsKeptAndTheWelcomePageFollows_AlsoOnTheNextStart()
    {
        var device = Start();
        NextThroughOnboarding(device, 4);
        var options = device.Screen().Split('\n').ToList();
        var sleep = options.First(l => l.Contains("<Sleep Improvement and Relaxation>"));
        device.Tap(sleep.Substring(sleep.IndexOf('[') + 1, sleep.IndexOf(']') - sleep.IndexOf('[') - 1));

        Assert.Equal(1, StorageHelper.ReadLocalVariableInt(Constants.PollQuestionOptionSelected));
        Assert.Contains("<Log In>", device.Screen());

        Assert.Contains("SKIP FOR NOW", Start().Screen());
    }
}
