/*
 * Keeps StrainsModel rows in a SQLite file at the given path; the constructor blocks until the
 * table exists.
 */
using SQLite;

namespace elvotor;

// The strains saved on the device while signed out.
public class EssentialOilsDatabase
{
    readonly SQLiteAsyncConnection database;

    public EssentialOilsDatabase(string dbPath)
    {
        database = new SQLiteAsyncConnection(dbPath);
        // Wait blocks the constructing thread, so every later call finds the table already
        // created.
        database.CreateTableAsync<StrainsModel>().Wait();
    }

    public Task<List<StrainsModel>> GetItemsAsync() => database.Table<StrainsModel>().ToListAsync();

    public Task<int> SaveItemAsync(StrainsModel item) => database.InsertAsync(item);

    /// <summary>
    /// Removes every row whose name2 matches, not only the row passed in.
    /// </summary>
    public Task<int> DeleteItemAsync(StrainsModel item) => database.Table<StrainsModel>().DeleteAsync(s => s.name2 == item.name2);
}
