/*
 * Stores payments and content rows in a local SQLite file in the app data folder, through one
 * shared async connection. Every public method first awaits InitAsync, which opens the connection
 * once and creates the tables, and then runs a single sqlite-net query, insert or delete. Payment
 * rows are split into two disjoint sets by Category, and content rows are read or removed by
 * language label, year and rating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VALTETIA.Mobile.Tables;
using VALTETIA.SharedLibrary.Data;
using SQLite;
using Xamarin.Essentials;

namespace VALTETIA.Mobile.Services
{
    public class DatabaseHandler
    {
        /// <summary>
        /// Shared by all instances. It stays null until the first InitAsync call, and once it is
        /// set, later calls return without touching the tables.
        /// </summary>
        private static SQLiteAsyncConnection db;

        /// <summary>
        /// Lets one caller at a time open the database, so a concurrent first call waits until
        /// both tables exist.
        /// </summary>
        private static readonly SemaphoreSlim initLock = new SemaphoreSlim(1, 1);

        private async Task InitAsync()
        {
            await initLock.WaitAsync();
            try
            {
                // Checked only while the lock is held, so two first calls cannot both build a
                // connection.
                if (db is not null)
                    return;

                db = new SQLiteAsyncConnection(Path.Combine(FileSystem.AppDataDirectory, "UserDB.db"));

                // The Payment table is created only when it has no columns yet. CreateTableAsync
                // for ContentsData runs on every first call, which creates that table or adds any
                // columns the class has gained.
                if (db.GetConnection().GetTableInfo(nameof(Payment)).Count <= 0)
                {
                    await db.CreateTableAsync<Payment>();
                }

                await db.CreateTableAsync<ContentsData>();
            }
            finally
            {
                // Released in finally, so an exception while opening the file or creating tables
                // does not leave later callers waiting forever.
                initLock.Release();
            }
        }

        private static async Task<bool> TableExistsAsync(string tableName)
        {
            string cmd = "SELECT * FROM sqlite_master WHERE type = 'table' AND tbl_name = ?;";

            if (await db.ExecuteAsync(cmd, tableName) > 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the count from InsertAsync, which is 1 for an inserted row, and sqlite-net
        /// writes the new auto-increment Id back into payment. Any exception is caught and turns
        /// into 0.
        /// </summary>
        public async Task<int> Save(Payment payment)
        {
            await InitAsync();

            try
            {
                return await db.InsertAsync(payment);
            }
            catch (Exception e)
            {
                var subject = e.Message;
            }

            return 0;
        }

        public async Task<int> Save(IEnumerable<ContentsData> contents)
        {
            await InitAsync();

            try
            {
                // True runs the whole insert in one transaction, so a failing row leaves none of
                // the batch stored and the method returns 0.
                return await db.InsertAllAsync(contents, true);
            }
            catch (Exception e)
            {
                var subject = e.Message;
            }

            return 0;
        }

        public async Task<int> Save(IEnumerable<ContentsData> contents, string languageCode, string CYear)
        {
            await InitAsync();

            try
            {
                // Clears rows for this language and year before inserting, so saving again
                // replaces them instead of adding duplicates. Both run in one transaction, so a
                // failed insert keeps the old rows.
                var count = 0;
                await db.RunInTransactionAsync(connection =>
                {
                    connection.Table<ContentsData>().Delete(c => c.Languages == languageCode && c.CYear == CYear);
                    connection.GetTableInfo(nameof(ContentsData));

                    connection.CreateTable<ContentsData>();
                    // False because the lambda already runs inside RunInTransactionAsync. count is
                    // read only after the transaction commits.
                    count = connection.InsertAll(contents, false);
                });
                return count;
            }
            catch (Exception e)
            {
                var subject = e.Message;
            }

            return 0;
        }

        public async Task<IEnumerable<Payment>> GetPayment()
        {
            await InitAsync();
            // Complement of GetPaidLanguages. A row whose Category is null matches neither filter,
            // because SQL comparisons with null are never true.
            return await db.Table<Payment>().Where(p => p.Category != "YS" && p.Category != "YT").ToListAsync();
        }

        public async Task<IEnumerable<Payment>> GetPaidLanguages()
        {
            await InitAsync();
            return await db.Table<Payment>().Where(p => p.Category == "YS" || p.Category == "YT").ToListAsync();
        }

        public async Task<IEnumerable<ContentsData>> GetContents(string language, string cyear)
        {
            await InitAsync();
            return await db.Table<ContentsData>().Where(c => c.LanguageLabel == language && c.CYear == cyear)
                                                 .ToListAsync();
        }

        public async Task<IEnumerable<ContentsData>> GetContents(string language, string cyear, string rating)
        {
            await InitAsync();
            return await db.Table<ContentsData>()
                .Where(c => c.LanguageLabel == language && c.CYear == cyear && c.Rating == rating)
                .ToListAsync();
        }

        /// <summary>
        /// Uses the same filter as the three-argument GetContents and matches exactly the rows
        /// DeleteYouthContents removes.
        /// </summary>
        public async Task<IEnumerable<ContentsData>> GetYouthContents(string language, string cyear, string rating)
        {
            await InitAsync();
            return await db.Table<ContentsData>()
                .Where(c => c.LanguageLabel == language && c.CYear == cyear && c.Rating == rating)
                .ToListAsync();
        }

        public async Task<int> DeletePayment(int id)
        {
            await InitAsync();
            // Returns the number of rows deleted, which is 0 when no payment has this Id.
            return await db.Table<Payment>().DeleteAsync(p => p.Id == id);
        }

        public async Task<int> DeleteYouthContents(string language, string cyear, string rating)
        {
            await InitAsync();
            return await db.Table<ContentsData>().DeleteAsync(c => c.LanguageLabel == language && c.CYear == cyear && c.Rating == rating);
        }
    }
}
