using elvotor;
using elvotor.Repositories;
using Plugin.Firebase.Auth;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Firebase.Database;
using Xunit;

namespace RaldeVex.Tests;

// The account's and the device's strains, notes and ratings (FirebasDataBaseService), and the strain data (ParseManager).
public class DataTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("raldevex-data-").FullName;
    readonly ParseManager parse = new();

    public DataTests()
    {
        Environment.SetEnvironmentVariable("RALDEVEX_DATA", folder);
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
    }

    public void Dispose() => Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

    static FirebasDataBaseService Service() => new(new FirebaseAuthenticatorService(), new CacheRepository());

    static async Task<FirebasDataBaseService> SignedInService(string email)
    {
        await CrossFirebaseAuth.Current.CreateUserAsync(email, "secret123");
        return Service();
    }

    [Fact]
    public async Task SignedOut_StrainIsSavedListedAndDeletedOnTheDevice()
    {
        var service = Service();
        var strain = await parse.GetCompleteSelectedStrainDataAsync("northern lights");

        Assert.True(await service.PostSavedStrainAsync(strain));
        Assert.Contains(await service.GetStrainsAsync(), s => s.name2 == "northern lights" && s.Shortname == "Northern Lights");

        await service.DeleteStrainAsync(strain);
        Assert.DoesNotContain(await service.GetStrainsAsync(), s => s.name2 == "northern lights");
    }

    [Fact]
    public async Task SignedIn_StrainIsSavedInTheAccount_AndListedFromTheCacheOffline()
    {
        var service = await SignedInService("grower@example.com");
        var strain = await parse.GetCompleteSelectedStrainDataAsync("sour diesel");

        Assert.True(await service.PostSavedStrainAsync(strain));
        Assert.Contains(await service.GetStrainsAsync(), s => s.Shortname == "Sour Diesel");
        Assert.DoesNotContain(await App.Database.GetItemsAsync(), s => s.name2 == "sour diesel");

        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        Assert.Contains(await service.GetStrainsAsync(), s => s.Shortname == "Sour Diesel");
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

        await service.DeleteStrainAsync(strain);
        Assert.Empty(await service.GetStrainsAsync());
    }

    [Fact]
    public async Task Notes_OneNotePerStrain_SignedOutAndSignedIn()
    {
        async Task Check(FirebasDataBaseService service)
        {
            var strain = await parse.GetCompleteSelectedStrainDataAsync("blueberry");
            strain.Notes = "first";
            await service.PostStrainNoteAsync(strain);
            var again = await parse.GetCompleteSelectedStrainDataAsync("blueberry");
            again.Notes = "helps me sleep";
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
            strain.ratingscore = 2;
            Assert.True(await service.PostStrainRatingAsync(strain));

            Assert.Equal(2, await service.GetStrainRatingAsync("blue dream"));
            Assert.Single(await service.GetStrainRatingStrains(), s => s.name2 == "blue dream");
        }

        await Check(Service());
        await Check(await SignedInService("rater@example.com"));
    }

    [Fact]
    public async Task Search_FindsStrainsByName_AndDetailsCarryTheirSections()
    {
        var found = await parse.GetCompleteSingleOilAsync("Blue");
        Assert.Equal(new[] { "Blue Cheese", "Blue Dream", "Blueberry" }, found.Select(s => s.Shortname));

        var details = await parse.GetCompleteSelectedStrainDataAsync(found[1].name2);
        Assert.Equal("Hybrid", details.StrainType);
        Assert.StartsWith("Helps with the following condition(s): ", details.conditions);
        Assert.Equal("true", details.effectsisvisible);
    }

    [Fact]
    public async Task AtoZ_PagesFollowOnInNameOrder()
    {
        var first = await parse.GetCompleteIndexStrainListDataAsync(0, 4);
        var next = await parse.GetCompleteIndexStrainListDataAsync(4, 4);
        var names = first.Concat(next).Select(s => s.Shortname).ToList();

        Assert.Equal(8, names.Distinct().Count());
        Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
        Assert.Equal("B", first[1].Group);
    }

    [Fact]
    public async Task Filters_AndHealthIndex_ComeFromTheIndexClasses()
    {
        Assert.Contains(await parse.GetsymptomStrainAsync("Insomnia"), s => s.Shortname == "Northern Lights");
        Assert.Contains(await parse.GetConditionStrainAsync("Crohns_disease"), s => s.Shortname == "Purple Kush");
        Assert.Contains(await parse.GetEffectsAsync("Sleepy"), s => s.Shortname == "Granddaddy Purple");
        foreach (var sativa in await parse.GetStrainTypeAsync("Sativa"))
            Assert.Equal("Sativa", (await parse.GetCompleteSelectedStrainDataAsync(sativa.name2)).StrainType);

        var conditions = await parse.GetIndexConditionsDataAsync();
        Assert.All(conditions, g => Assert.All(g, c => Assert.StartsWith((string)g.Key, c.Shortname)));
        Assert.Contains(await parse.GetSearchSymptomsAsync("pain"), s => s.Shortname == "Pain");
    }

    [Fact]
    public async Task Dashboard_AndStrainOfTheDay()
    {
        Assert.All(await parse.GetDashboardSymptomDataASync("Pain"), s => Assert.Contains("Pain", s.symptoms));
        Assert.NotEmpty(await parse.GetDashboardStrainTypeListAsync("Indica"));

        var today = await parse.GetStrainOfDayAsync();
        Assert.False(string.IsNullOrEmpty(today.Shortname));
        Assert.Equal(DateTime.Now.Date, today.DateCreated?.Date);
    }
}
