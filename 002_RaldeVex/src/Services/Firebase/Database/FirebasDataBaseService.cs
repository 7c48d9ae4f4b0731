/*
 * Keeps a user's saved strains, strain ratings, strain notes and poll answers either under
 * per-user nodes of a Firebase Realtime Database or, when nobody is signed in, in local databases
 * reached through App plus a cache repository. InitConnection captures the client, sign-in state
 * and uid at construction, so after a sign-in or sign-out ReinitializeConnection must run or calls
 * keep following the old state. Reads return cached lists when signed out, or when offline with a
 * cached entry. Cloud writes for ratings and notes delete a matching entry before posting. Several
 * methods turn exceptions into empty, zero, false or null results, while deletes and bulk posts
 * let them propagate.
 */
using Firebase.Database;
using Firebase.Database.Query;
using elvotor;
using elvotor.AppConstants;
using elvotor.Repositories;
using RaldeVex.Model;
using RaldeVex.Services.Firebase.Authenticator;
using RaldeVex.Services.Connectivity;

namespace RaldeVex.Services.Firebase.Database
{
    public class FirebasDataBaseService
    {
        private readonly CacheRepository cache;
        private readonly FirebaseAuthenticatorService firebase;
        /// <summary>
        /// Set by InitConnection before any public method can run, which is what the null-forgiving
        /// uses below depend on.
        /// </summary>
        private FirebaseClient? firebaseClient;

        /// <summary>
        /// Child key under each top-level node, so every cloud read and write is scoped to this
        /// user.
        /// </summary>
        private string? userId;
        /// <summary>
        /// Snapshot of sign-in state that selects the cloud or local branch; nothing updates it on
        /// its own, and the bulk posts, DeleteStrainRatingsAsync and PostCannabisUsesAsync do not
        /// consult it.
        /// </summary>
        private bool isLoggedIn;

        public FirebasDataBaseService(FirebaseAuthenticatorService firebase, CacheRepository cache)
        {
           
            this.firebase = firebase;
            this.cache = cache;



            // Must run here so the client and the sign-in snapshot exist before any method is
            // called.
            InitConnection();

        }

        void InitConnection()
        {
            // Create a single shared FirebaseClient for the authenticated user.
            // This client (stored in firebaseClient) is used throughout the service
            // so all Firebase write/read calls use the same authenticated connection
            // instead of creating a new client for every operation.
            firebaseClient = new(FirebaseConstants.FirebaseDatabaseLink,
                new FirebaseOptions
                {
                    AuthTokenAsyncFactory = firebase.GetToken
                });

            isLoggedIn = firebase.IsSignedIn();

            // When signed out, the previous value is kept rather than cleared, so it stays null
            // only until the first signed-in InitConnection.
            userId = isLoggedIn ? firebase.GetUID() : userId;
        }


        /// <summary>
        /// Rebuilds the client and re-reads sign-in state and uid; the service has no other way to
        /// notice a change in authentication.
        /// </summary>
        public void ReinitializeConnection()
        {
            InitConnection();
        }


        public async Task<List<StrainsModel>> GetStrainsAsync()
        {
            try
            {
                // The second argument passes the current offline state to the cache lookup; what
                // it changes there is up to CacheRepository.
                var cacheSavedStrains =
                    await cache.GetCacheEntityAsync<List<StrainsModel>>(CacheConstants.SavedStrainsKey,
                        !InternetConnectionService.IsConnected);

                // The cache wins when signed out, or when offline and a cached list exists;
                // offline with no cached list still tries Firebase, and any exception there ends
                // in the empty list below.
                if (!isLoggedIn || (!InternetConnectionService.IsConnected && cacheSavedStrains != null))
                {


                    return cacheSavedStrains ?? [];
                }

                var strains = await firebaseClient!
                    .Child("SavedStrains")
                    .Child(userId)
                    .OnceAsync<StrainsModel>();

                // Unlike the ratings and notes reads, this writes the fetched list back to the
                // cache so a later offline read finds it.
                await cache.UpdateCacheEntityAsync(CacheConstants.SavedStrainsKey, strains.Select(strain => strain.Object));

                return [.. strains.Select(strain => strain.Object)];



            }
            catch (Exception e)
            {
                return [];
            }
        }
        /// <summary>
        /// Posts one at a time in order; a failure only yields false inside PostSavedStrainAsync,
        /// so the loop continues and the caller gets no signal.
        /// </summary>
        public async Task PostStrainsAsync(params StrainsModel[] strains)
        {
            foreach (var strain in strains)
            {
                await PostSavedStrainAsync(strain);
            }
        }

        public async Task<bool> PostSavedStrainAsync(StrainsModel savedStrains)
        {
            try
            {
                if (isLoggedIn)
                {
                    // PostAsync adds a child under a newly generated key, so posting the same
                    // strain twice leaves two entries; unlike ratings and notes there is no
                    // duplicate check here.
                    await firebaseClient!.Child("SavedStrains")
                        .Child(userId)
                        .PostAsync(savedStrains);

                    return true;
                }

                // Signed out, the strain goes to App.Database and the cache is rebuilt; the result
                // is whatever SaveToLocal returns.
                return await SaveToLocal(key: "SavedStrains", savedStrains);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public async Task PostSavedStrainsToLocalCache(List<StrainsModel> strains)
        {
            // Overwrites the cached entry with the full list, so callers must pass the complete
            // local contents, not only new items.
            await cache.UpdateCacheEntityAsync(CacheConstants.SavedStrainsKey, strains);
        }

        public async Task DeleteStrainAsync(StrainsModel strainToDelete)
        {
            // The local delete re-reads the whole table afterwards and rewrites the cache so
            // cached reads match the database.
            if (!isLoggedIn)
            {
                await App.Database!.DeleteItemAsync(strainToDelete);
                var strains = await App.Database!.GetItemsAsync();

                await PostSavedStrainsToLocalCache(strains);
                return;
            }

            var saved = await firebaseClient!.Child("SavedStrains")
                        .Child(userId)
                        .OnceAsync<StrainsModel>();

            // Entries are matched on name2 and removed by their generated key; only the first
            // match goes, so duplicate posts leave the others behind, and no match means nothing
            // is deleted.
            var savedStrain = saved.FirstOrDefault(s => s.Object.name2 == strainToDelete.name2);

            if (savedStrain == null)
            {
                return;
            }

            await firebaseClient!.Child("SavedStrains")
                        .Child(userId)

                        .Child(savedStrain!.Key)
                        .DeleteAsync();
        }

        public async Task<IEnumerable<StrainsModel>> GetStrainRatingStrains()
        {
            try
            {
                var strainRatings =
                    await cache.GetCacheEntityAsync<List<StrainsModel>>(CacheConstants.StrainRatingsKey,
                        !InternetConnectionService.IsConnected);

                // Same cache rule as GetStrainsAsync, but the Firebase result here is not written
                // back to the cache.
                if (!isLoggedIn || (!InternetConnectionService.IsConnected && strainRatings != null))
                {

                    return strainRatings ?? [];

                }

                var ratings = await firebaseClient!.Child("StrainRatings").Child(userId).OnceAsync<StrainsModel>();

                return ratings.Select(s => s.Object).ToList();


            }
            catch (Exception e)
            {
                return Array.Empty<StrainsModel>();
            }
        }

        public async Task<double> GetStrainRatingAsync(string name)
        {
            try
            {
                if (!isLoggedIn)
                {
                    // Signed out, the lookup goes through GetStrainRatingStrains, which then
                    // returns the cached ratings; a cached entry whose name2 equals name with
                    // ratingscore 4 gives 4, and no match gives 0.
                    var strainRatings = await GetStrainRatingStrains();

                    var score = strainRatings?.FirstOrDefault(x => x.name2 == name);

                    return score?.ratingscore ?? 0;
                }

                // Signed in, Firebase is read directly without the cache, so an offline failure is
                // caught and returns 0, the same as a missing rating.
                var strains = await firebaseClient!.Child("StrainRatings").Child(userId).OnceAsync<StrainsModel>();

                var strain = strains.FirstOrDefault(s => s.Object.name2 == name);

                return strain?.Object.ratingscore ?? 0;
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Appends every item under new keys with no sign-in check, duplicate removal or exception
        /// handling.
        /// </summary>
        public async Task PostStrainRatingsAsync(IEnumerable<StrainsModel> strains)
        {
            foreach (var strain in strains)
            {
                await firebaseClient!.Child("StrainRatings")
                    .Child(userId)
                    .PostAsync(strain);
            }
        }

        public async Task<bool> PostStrainRatingAsync(StrainsModel strainToPost)
        {
            try
            {
                if (isLoggedIn)
                {
                    // Replacement by name2: the first existing entry with the same name2 is
                    // deleted, then the new one is posted, so ratings that arrive only through
                    // this method stay at one per strain.
                    var saved = await firebaseClient!.Child("StrainRatings")
                        .Child(userId)
                        .OnceAsync<StrainsModel>();

                    if (saved != null && saved.Count > 0)
                    {
                        var existing = saved?
                            .FirstOrDefault(x => x?.Object?.name2 == strainToPost.name2);

                        if (existing != null)
                        {
                            await firebaseClient!.Child("StrainRatings")
                                .Child(userId)
                                .Child(existing!.Key)
                                .DeleteAsync();
                        }
                    }

                    await firebaseClient.Child("StrainRatings")
                        .Child(userId)
                        .PostAsync(strainToPost);

                    return true;
                }

                // Signed out, the rating goes to App.StrainRateDB and the ratings cache is rebuilt
                // from it.
                return await SaveToLocal(key: "StrainRatings", strainToPost);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Cloud-only: returns false when no entry shares name2 and true after deleting the first
        /// that does; exceptions propagate to the caller.
        /// </summary>
        public async Task<bool> DeleteStrainRatingsAsync(StrainsModel strainToDelete)
        {
            var strains = await firebaseClient!.Child("StrainRatings")
                .Child(userId)
                .OnceAsync<StrainsModel>();

            var strain = strains.FirstOrDefault(s => s.Object.name2 == strainToDelete.name2);

            if (strain == null)
            {
                return false;
            }

            await firebaseClient!.Child("StrainRatings")
                .Child(userId)
                .Child(strain.Key)
                .DeleteAsync();

            return true;
        }

        public async Task<List<StrainsModel>> GetStrainsNotesAsync()
        {
            try
            {
                var strainNotes =
                    await cache.GetCacheEntityAsync<List<StrainsModel>>(CacheConstants.StrainNotesKey,
                        !InternetConnectionService.IsConnected);

                // Same cache rule as the other reads, and the result is not written back.
                if (!isLoggedIn || (!InternetConnectionService.IsConnected && strainNotes != null))
                {
                    return strainNotes ?? [];
                }

                var notes = await firebaseClient!.Child("StrainNotes").Child(userId).OnceAsync<StrainsModel>();

                return notes.Select(s => s.Object).ToList();



            }
            catch (Exception e)
            {
                return [];
            }
        }

        /// <summary>
        /// Like PostStrainRatingsAsync, appends under new keys with no sign-in check or duplicate
        /// removal.
        /// </summary>
        public async Task PostStrainNotesAsync(IEnumerable<StrainsModel> strains)
        {
            foreach (var strain in strains)
            {
                await firebaseClient!.Child("StrainNotes")
                                    .Child(userId)
                                    .PostAsync(strain);
            }
        }

        public async Task PostStrainNoteAsync(StrainsModel strain)
        {
            if (isLoggedIn)
            {
                var saved = await firebaseClient!.Child("StrainNotes")
                    .Child(userId)
                    .OnceAsync<StrainsModel>();

                if (saved != null && saved.Count > 0)
                {
                    // Notes are matched on Shortname, not on name2 as saved strains and ratings
                    // are; the first match is replaced by the posted note.
                    var entity = saved.FirstOrDefault(s => s.Object.Shortname == strain.Shortname);

                    if (entity != null)
                    {
                        await firebaseClient!.Child("StrainNotes")
                            .Child(userId)
                            .Child(entity.Key)
                            .DeleteAsync();
                    }
                }

                await firebaseClient.Child("StrainNotes")
                    .Child(userId)
                    .PostAsync(strain);
            }
            else
            {
                // The SaveToLocal result is discarded, and unlike the other single posts nothing
                // here catches exceptions.
                await SaveToLocal(key: "StrainNotes", strain);
            }
        }

        public async Task DeleteStrainNoteAsync(StrainsModel strain)
        {
            if (!isLoggedIn)
            {
                await App.NotesDB!.DeleteItemAsync(strain);
                var strains = await App.NotesDB!.GetItemsAsync();

                await PostStrainNotesToLocalCache(strains);
                return;
            }

            var saved = await firebaseClient!.Child("StrainNotes")
                .Child(userId)
                .OnceAsync<StrainsModel>();

            // Same Shortname match as PostStrainNoteAsync; with no match nothing is deleted.
            var entity = saved.FirstOrDefault(s => s.Object.Shortname == strain.Shortname);

            if (entity != null)
            {
                await firebaseClient!.Child("StrainNotes")
                    .Child(userId)
                    .Child(entity.Key)
                    .DeleteAsync();
            }
        }

        /// <summary>
        /// Writes one model to the local store selected by key, then rebuilds the matching cache
        /// entry from the whole table; an unrecognised key writes nothing and still returns true,
        /// and exceptions are not caught here.
        /// </summary>
        async Task<bool> SaveToLocal(string key, StrainsModel strainsModel)
        {
            switch (key)
            {
                case "SavedStrains":
                    {
                        await App.Database!.SaveItemAsync(strainsModel);
                        List<StrainsModel> savedStrains = await App.Database.GetItemsAsync();

                        await PostSavedStrainsToLocalCache(savedStrains);
                        break;
                    }
                case "StrainRatings":
                    {


                        await App.StrainRateDB!.SaveRatingAsync(strainsModel);

                        List<StrainsModel> savedStrains = await App.StrainRateDB.GetRatingsAsync();
                        await PostStrainRatingsToLocalCache(savedStrains);
                        break;
                    }
                case "StrainNotes":
                    {
                        // Notes are upserted: an existing Shortname means update, otherwise
                        // insert, and the loop stops at the first match.
                        var savedNotes = await App.NotesDB!.GetItemsAsync();

                        bool found = false;

                        foreach (var note in savedNotes)
                        {
                            if (note.Shortname == strainsModel.Shortname)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            await App.NotesDB!.SaveItemAsync(strainsModel);
                        }
                        else
                        {
                            await App.NotesDB!.UpdateItemAsync(strainsModel);
                        }

                        List<StrainsModel> savedStrains = await App.NotesDB!.GetItemsAsync();

                        await PostStrainNotesToLocalCache(savedStrains);

                        break;

                    }
            }

            return true;
        }

        /// <summary>
        /// Returns false instead of throwing when the cache write fails; SaveToLocal ignores this
        /// result.
        /// </summary>
        public async Task<bool> PostStrainNotesToLocalCache(List<StrainsModel> savedStrains)
        {
            try
            {
                await cache.UpdateCacheEntityAsync(CacheConstants.StrainNotesKey, savedStrains);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        public async Task<bool> PostStrainRatingsToLocalCache(List<StrainsModel> savedStrains)
        {
            try
            {
                await cache.UpdateCacheEntityAsync(CacheConstants.StrainRatingsKey, savedStrains);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }


        public async Task<FirebaseObject<PollQuestion>> PostCannabisUsesAsync(PollQuestion question)
        {
            try
            {
                // Gated on userId rather than isLoggedIn, and returns null both when there is no
                // uid and on any exception, so callers must null-check.
                if (string.IsNullOrEmpty(userId))
                {
                    return null!;
                }

                // The returned object carries the generated key of the new child along with the
                // posted question.
                return await firebaseClient!.Child("CannabisUses")
                    .Child(userId)
                    .PostAsync(question);
            }
            catch (Exception e)
            {
                return null!;
            }
        }

    }
}
