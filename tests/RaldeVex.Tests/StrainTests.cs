/*
 * Exercises the tab pages signed out: the dashboard, the strain list with its search, filter and
 * A-Z views, the strain details and the sign-up sync. The constructor starts a new phone, skips to
 * the tabs and fills the dashboard service's recommended strains. Each test then moves by the
 * bracketed handles on the console screen. Handle picks the first handle on a line, Rows reads the
 * list rows, and OpenDetails opens a strain from the dashboard and checks its header. Stored data
 * is read back through the resolved FirebasDataBaseService, and Alert reads the most recent open
 * dialog.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using elvotor;
using elvotor.Helpers;
using RaldeVex.AppConstants;
using RaldeVex.Helpers;
using RaldeVex.Services;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Services.Pages;
using RaldeVex.Utility;
using StandIn.Device;
using Xunit;

namespace RaldeVex.Tests;

// The tabs (A12-A23): skip for now opens AppShell; dashboard, strain list, filters, A-Z and strain details, through App as MauiProgram builds it on the console device.
public class StrainTests
{
    /// <summary>
    /// This is not readonly, because a test that starts the app again replaces it with the new
    /// start's device.
    /// </summary>
    ConsoleDevice device;

    public StrainTests()
    {
        AppStart.NewPhone("tabs");
        device = AppStart.SkipToTabs();
        // The app has one service provider a process, and DashboardRecommendation keeps the first one's DashboardService:
        // as in the app, this start's strain list gets the dashboard's recommendations.
        device.Invoke(async () => ServiceCollectionUtility.Resolve<DashboardService>().CurrentRecommendedStrains = await DashboardRecommendation.CalculateSuggestedStrains());
    }

    // The handle of the first screen line that holds the text.
    string Handle(string text)
    {
        // First throws when no line holds the text, which fails the test at this step.
        var line = device.Screen().Split('\n').First(l => l.Contains(text));
        // The handle is between the first "[" and "]". For example, "[12] Blue Dream | Hybrid"
        // gives "12".
        return line.Substring(line.IndexOf('[') + 1, line.IndexOf(']') - line.IndexOf('[') - 1);
    }

    string Screen => device.Screen();

    // The texts of the numbered rows (list items) on the screen.
    IEnumerable<string> Rows => Screen.Split('\n').Where(l => Regex.IsMatch(l, @"^\[\d+\] ")).Select(l => l[(l.IndexOf(']') + 2)..]);

    static FirebasDataBaseService Data => ServiceCollectionUtility.Resolve<FirebasDataBaseService>();

    // A strain's details, from its first place on the dashboard (a carousel or the strain of the day).
    void OpenDetails(string name)
    {
        // The "| " prefix matches the name as a card entry rather than somewhere else in a line's
        // text.
        device.Tap(Handle("| " + name));
        Assert.Contains($"=== < {name} ===", Screen);
    }

    /// <summary>
    /// This is an empty string when no dialog is open.
    /// </summary>
    string Alert => Dialog.Open.LastOrDefault()?.ToString() ?? "";

    [Fact]
    public void A12_GetFullAccessAndRestoreFromTheMenu_TheStoreAnswersUnpaid()
    {
        device.Menu();
        device.Tap(Handle("Get full access"));
        Assert.Contains("The purchase was not completed.", Alert);
        device.Answer("Ok");
        // The unpaid answer leaves the purchase flag false.
        Assert.False(Constants.InAppPurchased);
        device.Menu();
        device.Tap(Handle("Restore existing purchases"));
        Assert.Contains("No previous purchases were found.", Alert);
    }

    [Fact]
    public void A12_PastTheFreeLimitTheUpgradeAlertShows_TheUnpaidPurchaseSavesNothing()
    {
        // Five saves reach the free limit before the sixth is tried from the details page.
        foreach (var name in new[] { "acdc", "blueberry", "sour diesel", "northern lights", "og kush" })
            device.Invoke(async () => await Data.PostSavedStrainAsync(await ServiceCollectionUtility.Resolve<ParseManager>().GetCompleteSelectedStrainDataAsync(name)));
        OpenDetails("Blue Dream");
        device.Tap("save");
        Assert.Contains("Limit Reached", Alert);
        device.Answer("Upgrade");
        Assert.Contains("The purchase was not completed.", Alert);
        device.Answer("Ok");
        // The icon stays unfilled because the strain was not saved.
        Assert.Contains("[save] [image saveicon.png]", Screen);
        Assert.Equal(5, Task.Run(Data.GetStrainsAsync).Result.Count);
    }

    [Fact]
    public void A13_DashboardCarouselsOfRecommendedStrains_ATapOpensTheStrain()
    {
        Assert.Contains("=== Home ===", Screen);
        // The first "[frame]" line is the first carousel card, and the text after its last "| " is
        // the strain name. For example, "[frame] ... | Blue Dream" must open "=== < Blue Dream
        // ===".
        var first = Screen.Split('\n').First(l => l.StartsWith("[frame]"));
        device.Tap("frame");
        Assert.Contains($"=== < {first[(first.LastIndexOf('|') + 2)..]} ===", Screen);
    }

    [Fact]
    public void A14_TheStrainOfTheDayIsShownAndKeptForToday_ATapOpensIt()
    {
        var today = StrainOfDayManagerService.GetStrainOfDay();
        // The stored strain of the day is dated today.
        Assert.Equal(DateTime.Now.Date, today.DateCreated.Value.Date);
        Assert.Contains(today.straininfo, Screen);
        device.Tap("strainOfDay");
        Assert.Contains($"=== < {today.Shortname} ===", Screen);
    }

    [Fact]
    public void A14_AStrainOfTheDayFromAnEarlierDayIsReplaced_TodaysIsKept()
    {
        var service = ServiceCollectionUtility.Resolve<DashboardService>();
        var earlier = StrainOfDayManagerService.GetStrainOfDay();
        // An entry dated yesterday is saved, so SetStrainOfDay must choose a new one for today;
        // the second call must return the same entry, compared by DateCreated.
        earlier.DateCreated = DateTime.Now.AddDays(-1);
        StrainOfDayManagerService.SaveStrainOfDay(earlier);
        var today = Task.Run(service.SetStrainOfDay).Result;
        Assert.Equal(DateTime.Now.Date, today.DateCreated.Value.Date);
        Assert.Equal(today.DateCreated, Task.Run(service.SetStrainOfDay).Result.DateCreated);
    }

    [Fact]
    public void A15_AfterSignUpTheDeviceSavesNoteAndRatingArePostedToTheAccount()
    {
        OpenDetails("Jack Herer");
        // The save, the rating of 4 and the note are all made signed out, on the device.
        device.Tap("save");
        device.Type("rating", "4");
        device.Tap("editnote");
        device.Type("notetext", "focus");
        device.Tap(Handle("Save"));
        // Signing up must post all three to the new account.
        SignUp("jack@example.com");

        var account = Task.Run(async () => (await Data.GetStrainsAsync(), await Data.GetStrainsNotesAsync(), await Data.GetStrainRatingStrains())).Result;
        Assert.Equal("Jack Herer", Assert.Single(account.Item1).Shortname);
        Assert.Equal("focus", Assert.Single(account.Item2).Notes);
        // Ratings are matched by the lowercase name2.
        Assert.Equal(4, account.Item3.Single(r => r.name2 == "jack herer").ratingscore);
    }

    [Fact]
    public void A15_RatingsPostWithoutNotes_TheSyncIsDoneOnce_AStrainUnsavedAfterItStaysUnsaved()
    {
        OpenDetails("Jack Herer");
        device.Tap("save");
        device.Back();
        // Girl Scout Cookies is only rated, with no note and no save, and the rating must still
        // reach the account.
        OpenDetails("Girl Scout Cookies");
        device.Type("rating", "4");
        SignUp("rita@example.com");
        Assert.Equal(4, Task.Run(Data.GetStrainRatingStrains).Result.Single(r => r.name2 == "girl scout cookies").ratingscore);

        OpenDetails("Jack Herer");
        // Unsaving after sign-up and then starting again must not bring back the device's old
        // save, so the sync happens only once.
        device.Tap("save");
        device = AppStart.Start();
        device.Tab("3");
        Assert.DoesNotContain("Jack Herer", Screen);
    }

    // From the menu's Log In, the sign-up page; the tabs open on Home.
    void SignUp(string email)
    {
        device.Menu();
        device.Tap(Handle("Log In"));
        device.Tap(Handle("Sign Up"));
        device.Type("Email", email);
        device.Type("Password", "secret1");
        device.Type("ReenterPassword", "secret1");
        device.Tap("TermsCheckbox");
        device.Tap(Handle("<Sign Up>"));
        // The one prompt after the sign-up tap is accepted before Home shows.
        device.Answer("Accept");
        Assert.Contains("=== Home ===", Screen);
    }

    [Fact]
    public void A16_SearchAsYouTypeListsTheMatchingStrains_ATapOpensOne()
    {
        device.Tab("2");
        device.Type("search", "blue");
        // The rows must be exactly these three, in this order.
        Assert.Equal(new[] { "Blue Cheese", "Blue Dream", "Blueberry" }, Rows);
        device.Tap(Handle("Blue Dream"));
        Assert.Contains("=== < Blue Dream ===", Screen);
    }

    [Fact]
    public void A16_OfflineTheStrainListOffersAReload_OnlineTheReloadShowsTheSearch()
    {
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        device.Tab("2");
        Assert.Contains("No Internet Connection", Screen);
        Assert.DoesNotContain("[search]", Screen);
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        device.Tap("reload");
        Assert.DoesNotContain("No Internet Connection", Screen);
        Assert.Contains("[search] Search: (Search strains)", Screen);
    }

    [Fact]
    public void A17_FilterByAnEffectListsOnlyTheStrainsWithIt_ResetUnticksAll_TheFilterPageWaitsForTheUserOnly_ApplyingNothingThenBackLeavesTheFilterUsable()
    {
        device.Tab("2");
        // An apply with nothing ticked followed by Back must leave the filter usable for the
        // second round.
        device.Tap("filter");
        device.Tap("apply");
        device.Back();
        // The timer covers only the second round, which must finish within the UI loop's idle cap,
        // so no step waits out the cap.
        var watch = Stopwatch.StartNew();
        device.Tap("filter");
        device.Tap(Handle("Sleepy"));
        // Ticking Sleepy updates the result count on the apply button before anything is applied.
        Assert.Contains("<Apply (6 Results)>", Screen);
        device.Tap("apply");
        Assert.True(watch.Elapsed < UiLoop.Main.IdleCap, watch.Elapsed.ToString());
        Assert.Equal(new[] { "Blue Cheese", "Blueberry", "Granddaddy Purple", "Northern Lights", "OG Kush", "Purple Kush" }, Rows);

        device.Tap("filter");
        device.Tap(Handle("Indica"));
        // Reset clears the Indica tick, so applying brings back strains of every type.
        device.Tap("reset");
        Assert.DoesNotContain("[x]", Screen);
        device.Tap("apply");
        Assert.Contains(Rows, r => r.StartsWith("Blue Dream |"));
        Assert.Contains(Rows, r => r.StartsWith("Sour Diesel |"));
    }

    [Fact]
    public void A18_AToZListsAllStrainsByLetter_LoadMoreRepeatsNone_OfflineRaisesNoError_ATapOpensOne()
    {
        device.Tab("2");
        device.Tap("az");
        // Letter headings start with A, right after the title.
        Assert.Contains("=== < All Strains ===\nA\n", Screen);
        Assert.Contains("\nW\n", Screen);
        device.Tap(Handle("Load More Items"));
        // Rows containing " | " are strains and the headings are not; after one Load More there
        // are 15, none repeated.
        var strains = Rows.Where(r => r.Contains(" | ")).ToList();
        Assert.Equal(15, strains.Distinct().Count());
        Assert.Equal(15, strains.Count);
        var reported = DeviceLog.Lines.Count;
        // The second Load More runs offline and must report no error.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        device.Tap(Handle("Load More Items"));
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        Assert.DoesNotContain(device.Reports.Skip(reported), r => r.StartsWith("[error]"));
        device.Tap(Handle("Blue Dream"));
        Assert.Contains("=== < Blue Dream ===", Screen);
    }

    [Fact]
    public void A19_StrainDetailsShowTheirSections()
    {
        OpenDetails("Blue Dream");
        foreach (var section in new[] { "Strain Name", "[rating] rating", "Strain Details", "Helps with the following condition(s): Anxiety, Migraines, PTSD",
            "Helps relief the following symptom(s): Depression, Pain, Stress, Nausea", "Potential Effects", "Flavors", "Description" })
            Assert.Contains(section, Screen);
    }

    [Fact]
    public void A20_TheSaveIconSavesAndUnsaves_MyStrainsHoldsTheSavedStrain()
    {
        OpenDetails("OG Kush");
        device.Tap("save");
        Assert.Contains("[save] [image saveicon_filled.png]", Screen);
        device.Tab("3");
        Assert.Contains("| OG Kush", Screen);
        // Back on tab 1 the details page is still open, so the same save icon now unsaves.
        device.Tab("1");
        device.Tap("save");
        Assert.Contains("[save] [image saveicon.png]", Screen);
        device.Tab("3");
        Assert.DoesNotContain("OG Kush", Screen);
    }

    [Fact]
    public void A21_TheRatingIsKept()
    {
        OpenDetails("Granddaddy Purple");
        // A rating of 3.5 is kept and shown as "3.5/5" when the strain is opened again.
        device.Type("rating", "3.5");
        Assert.Contains("Your Rating", Screen);
        device.Back();
        OpenDetails("Granddaddy Purple");
        Assert.Contains("[rating] rating 3.5/5", Screen);
    }

    [Fact]
    public void A22_ShareSendsTheStrainAndTheStoreLink()
    {
        OpenDetails("Durban Poison");
        device.Tap("share");
        // The share report holds the title, then the message with the app store link.
        Assert.Equal($"[share] Durban Poison: Check out the strain Durban Poison on ElvoTor! {PlatformHelper.AppStoreLink}", device.Reports.Last());
    }

    [Fact]
    public void A23_ANoteWrittenFromTheDetailsIsInMyNotes_AndOpensThereAgain()
    {
        device.Tab("2");
        device.Type("search", "white widow");
        device.Tap(Handle("White Widow"));
        device.Tap("editnote");
        device.Type("notetext", "for mornings");
        device.Tap(Handle("Save"));
        Assert.Contains("=== < White Widow ===", Screen);
        // Back returns to the search list, and the strain's editor reopens holding the saved note.
        device.Back();
        device.Tap(Handle("White Widow"));
        device.Tap("editnote");
        Assert.Contains("[notetext] Editor: for mornings", Screen);
        device.Type("notetext", "for evenings");
        device.Tap(Handle("Save"));
        device.Tab("4");
        // There is only one White Widow note row, because the second save edited the first note.
        Assert.Single(Regex.Matches(Screen, "White Widow \\|"));
        Assert.Contains("White Widow | for evenings", Screen);
    }
}
