using SQLite;

namespace elvotor;

// The strain ratings given on the device while signed out: one per strain (by name2).
public class StrainRatingDatabase
{
    readonly SQLiteAsyncConnection database;

    public StrainRatingDatabase(string dbPath)
    {
        database = new SQLiteAsyncConnection(dbPath);
        database.CreateTableAsync<StrainsModel>().Wait();
    }

    public Task<List<StrainsModel>> GetRatingsAsync() => database.Table<StrainsModel>().ToListAsync();

    public async Task<int> SaveRatingAsync(StrainsModel item)
    {
        // Deleting first keeps at most one row per name2, so saving a strain again replaces its
        // earlier rating.
        await database.Table<StrainsModel>().DeleteAsync(s => s.name2 == item.name2);
        return await database.InsertAsync(item);
    }
}
