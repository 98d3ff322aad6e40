using System;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Logging;
using Lorbenia.eDeskReader.Shared.Managers.Inf;

namespace Lorbenia.eDeskReader.Shared.Managers
{
    /// <summary>
    /// Metadáta správ v úložisku SQLite (EDeskReaderContext).
    /// </summary>
    public class SQLiteMetadataManager : IMetadataManager
    {
        /// <summary>
        /// Insert or update keyed by IdMessage. A row that already exists is overwritten with every
        /// value of dataObject.
        /// </summary>
        public bool SaveMessageMetadata(MessageMetadata dataObject)
        {
            try
            {
                using (var context = new EDeskReaderContext())
                {
                    // The context is new, so Find always reaches the database rather than tracked
                    // entities.
                    var stored = context.Metadatas.Find(dataObject.IdMessage);
                    if (stored == null)
                    {
                        context.Metadatas.Add(dataObject);
                    }
                    else
                    {
                        // Values are copied onto the tracked entity; attaching dataObject itself
                        // would clash with the entity Find already tracks.
                        context.Entry(stored).CurrentValues.SetValues(dataObject);
                    }
                    context.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                // False on any failure; the exception is only logged.
                return false;
            }
        }

        /// <summary>
        /// Returns null when no row has this id. The context is disposed on return, so the entity
        /// comes back detached.
        /// </summary>
        public MessageMetadata GetById(long id)
        {
            using (var context = new EDeskReaderContext())
            {
                return context.Metadatas.Find(id);
            }
        }

        /// <summary>
        /// Vymaže metadáta všetkých správ, takže čítačka stiahne všetky správy znova.
        /// </summary>
        public bool DeleteAll()
        {
            try
            {
                using (var context = new EDeskReaderContext())
                {
                    // Raw SQL removes every row without loading any of them.
                    context.Database.ExecuteSqlCommand("DELETE FROM MessageMetadata");
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                return false;
            }
        }
    }
}
