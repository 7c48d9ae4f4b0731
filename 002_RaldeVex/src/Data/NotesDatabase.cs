/*
 * Stores notes as StrainsModel rows in a SQLite file and matches them by Shortname when updating
 * or deleting.
 */
using SQLite;

namespace elvotor;

// The notes written on the device while signed out: one per strain, condition or symptom (by Shortname).
public class NotesDatabase
{
    readonly SQLiteAsyncConnection database;

    public NotesDatabase(string dbPath)
    {
        database = new SQLiteAsyncConnection(dbPath);
        database.CreateTableAsync<StrainsModel>().Wait();
    }

    public Task<List<StrainsModel>> GetItemsAsync() => database.Table<StrainsModel>().ToListAsync();

    public Task<int> SaveItemAsync(StrainsModel item) => database.InsertAsync(item);

    public async Task<int> UpdateItemAsync(StrainsModel item)
    {
        // Returns 0 without inserting when no row shares the Shortname, so a new note has to go
        // through SaveItemAsync.
        var existing = await database.Table<StrainsModel>().FirstOrDefaultAsync(s => s.Shortname == item.Shortname);
        if (existing == null)
            return 0;
        // Copying the stored row's ID onto the incoming item lets UpdateAsync overwrite that
        // existing row.
        item.ID = existing.ID;
        return await database.UpdateAsync(item);
    }

    /// <summary>
    /// Deletes all rows that share the item's Shortname.
    /// </summary>
    public Task<int> DeleteItemAsync(StrainsModel item) => database.Table<StrainsModel>().DeleteAsync(s => s.Shortname == item.Shortname);
}
