/*
 * Drives My Strains, My Notes and Health signed out on the console device. Each test starts a new
 * phone, gets past the welcome page and opens a tab. It then taps, types, swipes and refreshes by
 * the handles shown in square brackets on the text screen. Test data is written straight through
 * the resolved FirebasDataBaseService inside device.Invoke, after which the screen is refreshed
 * and read line by line. Saved reads the stored lists back, to check that the UI changed the data
 * and not just the screen. To show that an action raised no error, a test takes the DeviceLog line
 * count before it and checks that no later report starts with "[error]".
 */
using System.Text.RegularExpressions;
using elvotor;
using RaldeVex.Services.Firebase.Database;
using RaldeVex.Utility;
using StandIn.Device;
using Xunit;

namespace RaldeVex.Tests;

// Home offline (A13), My Strains (A24-A26), My Notes (A27-A30) and Health (A31-A32), signed out, through App as MauiProgram builds it on the console device.
public class NotesHealthTests : IDisposable
{
    /// <summary>
    /// This runs before every test, because xUnit makes a new instance for each one.
    /// </summary>
    public NotesHealthTests() => AppStart.NewPhone("notes");

    public void Dispose() => Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

    // Past the welcome page by "Skip for now" (age and terms accepted), then the tab: 3 My Strains, 4 My Notes, 5 Health.
    static ConsoleDevice OpenTab(string tab)
    {
        // SkipToTabs answers the skip and both accept prompts, so the tabs are usable right away.
        var device = AppStart.SkipToTabs();
        device.Tab(tab);
        return device;
    }

    // Taps the actionable element on the first line that shows the text.
    static void Tap(ConsoleDevice device, string text)
    {
        // First throws when no line holds the text, so a missing element fails the test here.
        var line = device.Screen().Split('\n').First(l => l.Contains(text));
        // Only the part of the line before the text is searched, and the last handle there is
        // taken. For example, "[7] [frame] | Blueberry" with the text "Blueberry" matches "7" and
        // "frame", and "frame" is tapped.
        device.Tap(Regex.Matches(line[..line.IndexOf(text)], @"\[(\w+)\]").Last().Groups[1].Value);
    }

    /// <summary>
    /// This returns null when no line matches, which the tests use to assert that a row is gone.
    /// </summary>
    static string Line(ConsoleDevice device, string text) => device.Screen().Split('\n').FirstOrDefault(l => l.Contains(text));

    /// <summary>
    /// The service is resolved again on every access, not held in a field.
    /// </summary>
    static FirebasDataBaseService Data => ServiceCollectionUtility.Resolve<FirebasDataBaseService>();

    /// <summary>
    /// Each save runs on the device's loop through Invoke, in the given order, and each first
    /// fetches the full strain by its lowercase name.
    /// </summary>
    static void SaveStrains(ConsoleDevice device, params string[] names) => device.Invoke(async () =>
    {
        foreach (var name in names)
            await Data.PostSavedStrainAsync(await ServiceCollectionUtility.Resolve<ParseManager>().GetCompleteSelectedStrainDataAsync(name));
    });

    /// <summary>
    /// A bare model with only Shortname and Notes is enough to post a note, and the name may be a
    /// strain, a condition or a symptom.
    /// </summary>
    static void SaveNote(ConsoleDevice device, string name, string note) =>
        device.Invoke(async () => await Data.PostStrainNoteAsync(new StrainsModel { Shortname = name, Notes = note }));

    /// <summary>
    /// The read runs on the thread pool and blocks for its result, so a test can check the stored
    /// lists synchronously.
    /// </summary>
    static List<StrainsModel> Saved(Func<FirebasDataBaseService, Task<List<StrainsModel>>> get) => Task.Run(() => get(Data)).Result;

    [Fact]
    public void A13_OfflineHomeSaysSoAndRaisesNoError_TheTabsStayUsable_BackOnlineHomeLoads_AlsoFromSavesRatedBelowThree()
    {
        // The app is offline before it starts, so the home page's first load fails.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        var reported = DeviceLog.Lines.Count;
        // Onboarding is marked as seen, so this start lands on the welcome page with its skip
        // label.
        AppStart.PastOnboarding();
        var device = AppStart.Start();
        device.Tap("SkipForNowLabel");
        // The two accepts are the age prompt and the terms prompt.
        device.Answer("Accept");
        device.Answer("Accept");
        // The sign-up hint and, when its load has failed, the home page's alert: answered both.
        Assert.True(SpinWait.SpinUntil(() => { device.RunUntilIdle(); return Dialog.Open.Any(d => d.ToString().Contains("There was an issue loading the home page.")); }, TimeSpan.FromSeconds(5)));
        device.Answer("Ok");
        device.Answer("Ok");
        // Tab 3 is My Strains, and it must open while still offline.
        device.Tab("3");
        Assert.Contains("My Strains", device.Screen());
        // Only the reports made after the count taken at the start are checked.
        Assert.DoesNotContain(device.Reports.Skip(reported), r => r.StartsWith("[error]"));

        // Back online, a strain rated 2 is saved, and the home page must still load with only
        // low-rated saves.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        device.Invoke(async () =>
        {
            var strain = await ServiceCollectionUtility.Resolve<ParseManager>().GetCompleteSelectedStrainDataAsync("og kush");
            strain.ratingscore = 2;
            await Data.PostSavedStrainAsync(strain);
        });
        device.Tab("1");
        // The "[frame]" carousel card shows that the home page loaded this time.
        Assert.Contains("[frame]", device.Screen());
    }

    [Fact]
    public void A24_MyStrainsListsTheSavedStrainsWithTheirRatingStars_AfterPullToRefresh()
    {
        var device = OpenTab("3");
        // This is the empty-list hint, shown before anything is saved.
        Assert.Contains("Save any strain when viewing strain details", device.Screen());

        SaveStrains(device, "blueberry", "og kush");
        // Saves made behind the UI only appear after the pull-to-refresh.
        device.Refresh("RefreshView");
        Assert.NotNull(Line(device, "Blueberry"));
        Assert.NotNull(Line(device, "OG Kush"));

        Tap(device, "Blueberry");
        Assert.Contains("Strain Details", device.Screen());
        // The rating is typed on the details page, and Back returns to My Strains.
        device.Type("rating", "4");
        device.Back();
        // A rating of 4 shows the stars4_0 image on the Blueberry row, while the unrated OG Kush
        // row shows no stars at all.
        Assert.Contains("[image stars4_0.png]", Line(device, "Blueberry"));
        Assert.DoesNotContain("stars", Line(device, "OG Kush"));
    }

    [Fact]
    public void A25_SwipeAndDeleteRemovesTheStrain()
    {
        var device = OpenTab("3");
        SaveStrains(device, "blueberry", "og kush");
        device.Refresh("RefreshView");

        // The first bracketed handle on the OG Kush line is the row that is swiped.
        device.Swipe(Regex.Match(Line(device, "OG Kush"), @"\[(\w+)\]").Groups[1].Value);
        Tap(device, "Delete");
        Assert.Null(Line(device, "OG Kush"));
        Assert.NotNull(Line(device, "Blueberry"));
        // The storage check shows the delete removed the data and not just the row on screen.
        Assert.Equal(new[] { "Blueberry" }, Saved(d => d.GetStrainsAsync()).Select(s => s.Shortname));
    }

    [Fact]
    public void A26_QuickAddFindsAndSavesAStrain_AndRefusesItTwice()
    {
        var device = OpenTab("3");
        Tap(device, "plusicon");
        device.Send("MainSearchBar");
        Assert.Contains("Search and select a strain to quickly add it", device.Screen());

        device.Type("MainSearchBar", "blue");
        Tap(device, "Blueberry");
        // The toast is the latest device report after the save.
        Assert.Equal("[toast] Strain saved!", device.Reports.Last());
        Assert.NotNull(Line(device, "Blueberry"));

        Tap(device, "plusicon");
        device.Type("MainSearchBar", "blue");
        Tap(device, "Blueberry");
        // The second add of the same strain is refused with this message, and storage still holds
        // one strain.
        Assert.Contains("Strain already saved", device.Screen());
        Assert.Single(Saved(d => d.GetStrainsAsync()));
    }

    [Fact]
    public void A26_FromTheThirdStartOnASaveAsksForAReview()
    {
        // Two earlier starts make the start inside OpenTab the third.
        AppStart.Start();
        AppStart.Start();
        var device = OpenTab("3");
        Tap(device, "plusicon");
        device.Type("MainSearchBar", "blue");
        Tap(device, "Blueberry");
        Assert.Contains("Enjoying ElvoTor?", device.Screen());
    }

    [Fact]
    public void FreeLimit_TheSixthStrainOrNoteAsksForTheUpgrade_AndTheUnpaidStoreSavesNothing()
    {
        var device = OpenTab("3");
        // Five saves fill the free limit, so the sixth, through quick add, hits it.
        SaveStrains(device, "blueberry", "og kush", "sour diesel", "northern lights", "acdc");
        Tap(device, "plusicon");
        device.Type("MainSearchBar", "blue dream");
        Tap(device, "Blue Dream");
        Assert.Contains("Limit Reached", device.Screen());
        // The store answers the upgrade as unpaid, so nothing is unlocked and the count stays at
        // five.
        device.Answer("Upgrade");
        Assert.Contains("The purchase was not completed.", device.Screen());
        device.Answer("Ok");
        Assert.Equal(5, Saved(d => d.GetStrainsAsync()).Count);

        // Five notes on symptoms fill the note limit in the same way before the sixth is tried
        // from My Notes.
        foreach (var name in new[] { "Pain", "Stress", "Nausea", "Insomnia", "Fatigue" }) SaveNote(device, name, "ok");
        device.Tab("4");
        Tap(device, "plusicon");
        device.Type("MainSearchBar", "anxiety");
        Tap(device, "Anxiety");
        device.Type("notetext", "calmer");
        Tap(device, "Save");
        Assert.Contains("Limit Reached", device.Screen());
        device.Answer("Cancel");
        Assert.Equal(5, Saved(d => d.GetStrainsNotesAsync()).Count);

        // A saved note is still edited at the limit.
        device.Back();
        device.Back();
        // Tapping an existing note opens its editor, and saving it must not be stopped by the
        // limit.
        Tap(device, "Pain");
        device.Type("notetext", "better");
        Tap(device, "Save");
        Assert.Contains("Pain | better", device.Screen());
    }

    [Fact]
    public void A27_MyNotesListsTheNotes_AfterRefresh()
    {
        var device = OpenTab("4");
        Assert.Contains("Add a note when viewing conditions, symptoms, or strains", device.Screen());

        SaveNote(device, "Blueberry", "sleepy");
        SaveNote(device, "Pain", "helps at night");
        device.Refresh("RefreshView");
        // Note rows read as "name | text".
        Assert.NotNull(Line(device, "Blueberry | sleepy"));
        Assert.NotNull(Line(device, "Pain | helps at night"));
    }

    [Fact]
    public void A28_TappingANoteEditsIt()
    {
        var device = OpenTab("4");
        SaveNote(device, "Pain", "helps at night");
        device.Refresh("RefreshView");

        Tap(device, "Pain");
        // The editor opens already holding the stored text.
        Assert.Contains("helps at night", Line(device, "notetext"));
        device.Type("notetext", "helps a lot");
        Tap(device, "Save");
        Assert.NotNull(Line(device, "Pain | helps a lot"));
        // The edit replaces the one stored note rather than adding a second.
        Assert.Equal("helps a lot", Assert.Single(Saved(d => d.GetStrainsNotesAsync())).Notes);
    }

    [Fact]
    public void A29_QuickAddFindsStrainsConditionsAndSymptoms_OfflineRaisesNoError_ThenSavesTheNote()
    {
        var device = OpenTab("4");
        Tap(device, "plusicon");
        device.Type("MainSearchBar", "blue");
        Assert.Contains("Strains", device.Screen());
        var reported = DeviceLog.Lines.Count;
        // The app is offline for this one keystroke only, and the search must not report an error.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        device.Type("MainSearchBar", "kush");
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        Assert.DoesNotContain(device.Reports.Skip(reported), r => r.StartsWith("[error]"));
        device.Type("MainSearchBar", "pain");
        var screen = device.Screen();
        // The Symptoms heading must come before the "| Pain" row, and the Conditions heading
        // before "Phantom Limb Pain". The screen is passed as the failure message.
        Assert.True(screen.IndexOf("Symptoms") < screen.IndexOf("| Pain") && screen.IndexOf("Conditions") < screen.IndexOf("Phantom Limb Pain"), screen);

        // "| Pain" picks the symptom row itself, because in "Phantom Limb Pain" the word Pain
        // follows "Limb " and not "| ".
        Tap(device, "| Pain");
        device.Type("notetext", "helps at night");
        Tap(device, "Save");
        Assert.Equal("[toast] Note Saved!", device.Reports.Last());
        Assert.NotNull(Line(device, "Pain | helps at night"));
    }

    [Fact]
    public void A30_SwipeAndDeleteRemovesTheNote()
    {
        var device = OpenTab("4");
        SaveNote(device, "Blueberry", "sleepy");
        SaveNote(device, "Pain", "helps at night");
        device.Refresh("RefreshView");

        // The trailing " |" picks the note row, and the first bracketed handle on it is swiped.
        device.Swipe(Regex.Match(Line(device, "Pain |"), @"\[(\w+)\]").Groups[1].Value);
        Tap(device, "Delete");
        Assert.Null(Line(device, "Pain |"));
        Assert.Equal(new[] { "Blueberry" }, Saved(d => d.GetStrainsNotesAsync()).Select(s => s.Shortname));
    }

    [Fact]
    public void A31_HealthListsConditionsAndSymptomsUnderTheirLetters_AndSearchNarrowsIt()
    {
        var device = OpenTab("5");
        var screen = device.Screen();
        // ".*" does not cross a newline, so ADD/ADHD must be on the line right after the heading
        // "A"; "\r?" allows CRLF line ends.
        Assert.Matches(@"\nA\r?\n.*ADD/ADHD", screen);
        Assert.Contains("Anxiety", screen);   // a condition
        Assert.Contains("Insomnia", screen);  // a symptom

        device.Type("conditionSearchbar", "pain");
        screen = device.Screen();
        Assert.Contains("Phantom Limb Pain", screen);
        Assert.DoesNotContain("Anxiety", screen);

        // Clearing the search brings the full list back.
        device.Type("conditionSearchbar", "");
        Assert.Contains("Anxiety", device.Screen());
    }

    [Fact]
    public void A32_AConditionAndASymptomListTheStrainsThatHelp_WhichOpenTheirDetails_AndTakeANote()
    {
        var device = OpenTab("5");
        Tap(device, "Anxiety");
        // The condition page shows its description and the strains that help.
        Assert.Contains("Lasting worry", device.Screen());
        Assert.NotNull(Line(device, "Harlequin"));
        device.Back();

        Tap(device, "Insomnia");
        Assert.Contains("Best Strains", device.Screen());
        Tap(device, "Granddaddy Purple");
        Assert.Contains("Strain Details", device.Screen());
        device.Back();

        // Back from the strain details leaves the Insomnia page open, so the note is stored under
        // "Insomnia".
        device.Tap("editnote");
        device.Type("notetext", "two puffs");
        Tap(device, "Save");
        Assert.Equal("two puffs", Assert.Single(Saved(d => d.GetStrainsNotesAsync()), n => n.Shortname == "Insomnia").Notes);
    }
}
