using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Helpers;

namespace Lorbenia.eDeskReader.Shared.Managers
{
    /// <summary>
    /// Úložisko metadát stiahnutých správ (SQLite v Constants.MetadataDatabaseFilePath).
    /// </summary>
    public class EDeskReaderContext : DbContext
    {
        /// <summary>
        /// Runs once before the first context is created, so the initializer is registered before
        /// EF initializes the database.
        /// </summary>
        static EDeskReaderContext()
        {
            Database.SetInitializer(new MetadataStoreInitializer());
        }

        /// <summary>
        /// The final argument true makes the context own the connection and dispose it with itself.
        /// </summary>
        public EDeskReaderContext()
            : base(new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = Constants.MetadataDatabaseFilePath }.ConnectionString), true)
        {
        }

        public DbSet<MessageMetadata> Metadatas { get; set; }

        /// <summary>
        /// The SQLite provider creates no schema, so the table is created here when missing.
        /// </summary>
        private class MetadataStoreInitializer : IDatabaseInitializer<EDeskReaderContext>
        {
            public void InitializeDatabase(EDeskReaderContext context)
            {
                // SQLite creates the file but not its folder, so the folder is made first;
                // CreateDirectory does nothing when it exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Constants.MetadataDatabaseFilePath));
                // IF NOT EXISTS keeps an existing table and its rows, so column changes here never
                // reach a database that already exists.
                context.Database.ExecuteSqlCommand(
                    "CREATE TABLE IF NOT EXISTS MessageMetadata (" +
                    "IdMessage INTEGER NOT NULL PRIMARY KEY, MessageID TEXT, CorrelationID TEXT, Class TEXT, Title TEXT, " +
                    "Recipient TEXT, SenderSubjectID TEXT, SenderFormattedName TEXT, DeliveryDate DATETIME, " +
                    "DownloadDate DATETIME NOT NULL, HeaderPath TEXT)");
            }
        }
    }
}
