/*
 * Checks the first screens of the app on the console device: the onboarding carousel, the poll
 * question and the welcome page. Each test starts a new phone profile, and each call to Start
 * starts the app again on that phone. Onboarding flags are kept in Preferences and the poll answer
 * in local storage, so a second Start in the same test shows where the first one left off. The
 * assembly attribute below applies to every test class in this assembly.
 */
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
    public StartTests() => AppStart.NewPhone("start");

    static ConsoleDevice Start() => AppStart.Start();

    static void NextThroughOnboarding(ConsoleDevice device, int slides)
    {
        for (var i = 0; i < slides; i++)
            device.Tap("nextbutton");
    }

    [Fact]
    public void A1_FirstRunShowsOnboarding_TheNextGoesToThePollQuestion()
    {
        var device = Start();
        Assert.Contains("(slide 1 of 4)", device.Screen());
        Assert.Contains("Find vetted & lab tested cannabis strains nearby!", device.Screen());

        // A second start, right after slide 1 was shown, goes straight to the poll, so seeing
        // onboarding once is enough.
        Assert.Contains("How do you use cannabis?", Start().Screen());
    }

    [Fact]
    public void A2_NextThroughTheSlidesReachesThePollQuestion()
    {
        var device = Start();
        // Three taps move from slide 1 to slide 4, and the next tap leaves the carousel.
        NextThroughOnboarding(device, 3);
        Assert.Contains("(slide 4 of 4)", device.Screen());
        Assert.Contains("Check lab results for the strains you're buying!", device.Screen());

        device.Tap("nextbutton");
        Assert.Contains("How do you use cannabis?", device.Screen());
    }

    [Fact]
    public void A2_OnlyTheChatOnboardingUnseen_ShowsJustTheChatSlide()
    {
        // Only the main onboarding is marked as seen; the chat flag stays unset, so this start
        // shows the single chat slide and sets that flag.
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
        // The handle is the text between the first "[" and the first "]" on the option's line.
        device.Tap(sleep.Substring(sleep.IndexOf('[') + 1, sleep.IndexOf(']') - sleep.IndexOf('[') - 1));

        // The sleep option is stored as 1.
        Assert.Equal(1, StorageHelper.ReadLocalVariableInt(Constants.PollQuestionOptionSelected));
        Assert.Contains("<Log In>", device.Screen());

        // With the poll answered, the next start opens on the welcome page.
        Assert.Contains("SKIP FOR NOW", Start().Screen());
    }
}
