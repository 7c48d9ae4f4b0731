/*
 * Tests FirebasDataBaseService through the app's own service container, with each test's data kept
 * in a new temporary folder named by RALDEVEX_DATA. The constructor points the app at that folder
 * and then builds it. It resolves a ParseManager, which builds a full strain record from a
 * lowercase name. Service builds the app again to get the data service. SignedInService first
 * creates an account through CrossFirebaseAuth, so the service it returns works on that account's
 * data. Setting RALDEVEX_OFFLINE to "1" makes the reads come from the local cache, and Dispose
 * clears it so one test's offline state does not carry into the next.
 */
using elvotor;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Plugin.Firebase.Auth;
using RaldeVex.Services.Firebase.Database;
using Xunit;

namespace RaldeVex.Tests;

// The account's and the device's strains, notes and ratings (FirebasDataBaseService): the rules the jobs' tests do not reach.
public class DataTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own empty folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("raldevex-data-").FullName;
    readonly ParseManager parse;

    public DataTests()
    {
        // This must be set before CreateMauiApp, so that this app and every later Service() call
        // read and write under this test's folder.
        Environment.SetEnvironmentVariable("RALDEVEX_DATA", folder);
        // It is cleared so the test starts online, whatever an earlier test left set.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        parse = MauiProgram.CreateMauiApp().Services.GetRequiredService<ParseManager>();
    }

    public void Dispose() => Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

    // As the app has it: the one FirebasDataBaseService that MauiProgram registers, made once the user is signed in or out.
    static FirebasDataBaseService Service() => MauiProgram.CreateMauiApp().Services.GetRequiredService<FirebasDataBaseService>();

    static async Task<FirebasDataBaseService> SignedInService(string email)
    {
        // Creating the user also leaves it signed in before Service() builds the data service. The
        // password is the same for every test account.
        await CrossFirebaseAuth.Current.CreateUserAsync(email, "secret123");
        return Service();
    }

    [Fact]
    public async Task SignedIn_StrainIsSavedInTheAccount_AndListedFromTheCacheOffline_AlsoPastItsLifetime()
    {
        var service = await SignedInService("grower@example.com");
        var strain = await parse.GetCompleteSelectedStrainDataAsync("sour diesel");

        Assert.True(await service.PostSavedStrainAsync(strain));
        Assert.Contains(await service.GetStrainsAsync(), s => s.Shortname == "Sour Diesel");
        // The signed-in save goes to the account only, so the device's local database gets no row
        // for the strain.
        Assert.DoesNotContain(await App.Database.GetItemsAsync(), s => s.name2 == "sour diesel");

        // From here on, the strain list must come from the local cache file read below.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        Assert.Contains(await service.GetStrainsAsync(), s => s.Shortname == "Sour Diesel");
        // A cache entry past its lifetime still lists them offline.
        var file = Path.Combine(folder, "cache", "entities", "SavedStrains.json");
        var entry = JObject.Parse(File.ReadAllText(file));
        // Only CreatedAt is rewritten, thirty days back; the cached strains themselves stay as
        // they were.
        entry["CreatedAt"] = DateTimeOffset.UtcNow.AddDays(-30);
        File.WriteAllText(file, entry.ToString());
        Assert.Contains(await service.GetStrainsAsync(), s => s.Shortname == "Sour Diesel");
        // The test goes back online before the delete, so the delete reaches the account and the
        // empty list is read from it.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

        await service.DeleteStrainAsync(strain);
        Assert.Empty(await service.GetStrainsAsync());
    }

    [Fact]
    public async Task Notes_OneNotePerStrain_SignedOutAndSignedIn()
    {
        // The same steps run once signed out and once signed in, so both storage paths must keep
        // one note per strain.
        async Task Check(FirebasDataBaseService service)
        {
            var strain = await parse.GetCompleteSelectedStrainDataAsync("blueberry");
            strain.Notes = "first";
            await service.PostStrainNoteAsync(strain);
            var again = await parse.GetCompleteSelectedStrainDataAsync("blueberry");
            again.Notes = "helps me sleep";
            // A second post for the same strain with new text must replace the first note rather
            // than add one; Single below fails if there are two.
            await service.PostStrainNoteAsync(again);

            var note = Assert.Single(await service.GetStrainsNotesAsync(), n => n.Shortname == "Blueberry");
            Assert.Equal("helps me sleep", note.Notes);

            await service.DeleteStrainNoteAsync(note);
            Assert.DoesNotContain(await service.GetStrainsNotesAsync(), n => n.Shortname == "Blueberry");
        }

        await Check(Service());
        await Check(await SignedInService("notes@example.com"));
    }

    [Fact]
    public async Task Rating_LastRatingCounts_SignedOutAndSignedIn()
    {
        async Task Check(FirebasDataBaseService service)
        {
            var strain = await parse.GetCompleteSelectedStrainDataAsync("blue dream");
            strain.ratingscore = 4;
            Assert.True(await service.PostStrainRatingAsync(strain));
            // The same strain object is posted with 4 and then 2, and the later post must
            // overwrite: the read gives 2, and the rated list holds the strain once.
            strain.ratingscore = 2;
            Assert.True(await service.PostStrainRatingAsync(strain));

            // Ratings are looked up by the lowercase name2, "blue dream", while saved strains and
            // notes match on Shortname.
            Assert.Equal(2, await service.GetStrainRatingAsync("blue dream"));
            Assert.Single(await service.GetStrainRatingStrains(), s => s.name2 == "blue dream");
        }

        await Check(Service());
        await Check(await SignedInService("rater@example.com"));
    }
}
