/*
 * Keeps a local cache database file, viscache.db under the user config folder, and reads and
 * writes it through the DbInfo and Visualization services. The static constructor runs
 * BuildConnectionString once, before any member is used. It creates the file and its tables when
 * missing, and wipes and rebuilds the cache when the stored version is older or unreadable. Both
 * services pass CacheManager.ConnectionString to their base when they are constructed, so
 * ConnectionString must be set before any service that queries tables is created. The remaining
 * methods read and upsert DbInfo key/value rows, or look visualizations up by XSLT URI and fall
 * back to a remote client on a miss. Almost every failure is logged and swallowed, and callers get
 * null, -2 or DateTime.MinValue instead.
 */
extern alias DSigner;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Cache.Services;
using Lorbenia.Beldebex.DViewerCore.Cache.Utility;
using DSigner::Lorbenia.Beldebex.DSigner.Cache.Utility;

namespace Lorbenia.Beldebex.DViewerCore.Cache
{
    public static class CacheManager
    {
        #region Static

        private static readonly Utils.ILogger LOG = Utils.LoggerFactory.GetLogger(typeof(CacheManager).FullName);
        /// <summary>
        /// Compared with the version stored in the cache: a stored "1.0" is below 1.1, so the cache
        /// is cleared, while a stored "1.1" or "2.0" is kept.
        /// </summary>
        private static Version CacheVersion = new Version("1.1");
        /// <summary>
        /// Null until BuildConnectionString succeeds, and it stays null if that fails, so later
        /// service calls get a null connection string.
        /// </summary>
        public static string ConnectionString;
        /// <summary>
        /// When null or whitespace, GetVisualizations skips the remote lookup and returns null with
        /// no error message.
        /// </summary>
        internal static string VisualizationInfoClientUrl = null;

        static CacheManager()
        {
            BuildConnectionString();
        }

        /// <summary>
        /// Handles three cases: if the file is missing, it creates and fills the database; if the
        /// file exists but ConnectionString is empty, it sets the string and checks the stored
        /// version; if both already exist, it does nothing. Every exception is logged here and not
        /// rethrown.
        /// </summary>
        private static void BuildConnectionString()
        {
            try
            {
                LOG.Info("getting database path");
                string dbPath = GetDatabasePath();
                LOG.Info("database path is " + dbPath);
                if (!File.Exists(dbPath))
                {
                    LOG.Info("database does not exist");
                    // InitDatabase gets the path directly because on a first run this service is
                    // constructed while ConnectionString is still null.
                    if (new DbInfoService().InitDatabase(dbPath))
                    {
                        // Must be set before the next DbInfoService is created, since
                        // CreateDatabase and InsertDbInfo run on services built from this value.
                        ConnectionString = string.Format("Data Source={0};Version=3;", dbPath);
                        new DbInfoService().CreateDatabase(new Type[] { typeof(Models.DbInfo), typeof(Models.Visualization) });
                        LOG.Info("database created");
                        InsertDbInfo();
                    }
                    else
                    {
                        // Caught by the handler below and only logged, so ConnectionString keeps
                        // its previous value.
                        throw new Exception("database not initialized");
                    }
                }
                else if (string.IsNullOrEmpty(ConnectionString))
                {
                    ConnectionString = string.Format("Data Source={0};Version=3;", dbPath);
                    // GetDbInfo returns null only when reading or filling the dictionary throws;
                    // an empty table gives an empty dictionary.
                    var dbInfo = GetDbInfo();
                    if (dbInfo != null)
                    {
                        LOG.Info(string.Format("database version [{0}] created [{1}]", dbInfo[Models.DbInfo.Properties.CacheVersion], dbInfo[Models.DbInfo.Properties.CreationDate]));
                        if (new Version(dbInfo[Models.DbInfo.Properties.CacheVersion]) < CacheVersion)
                        {
                            LOG.Warn("cache version changed, clearing cache ... current=" + CacheVersion.ToString(), null);
                            // DeleteCache already calls BuildConnectionString, which recreates the
                            // missing file; the call after it then finds the file and a set
                            // ConnectionString and returns without doing anything.
                            DeleteCache();
                            BuildConnectionString();
                        }
                    }
                    else
                    {
                        // A failed read, including duplicate keys, is treated as a damaged cache
                        // and leads to delete-and-recreate.
                        LOG.Warn("database is not compatible or corrupted, recreating", null);
                        DeleteCache();
                        BuildConnectionString();
                    }
                }
            }
            catch (Exception ee)
            {
                LOG.Error("BuildConnectionString", ee);
            }
        }

        /// <summary>
        /// Writes two rows: the current CacheVersion and the UTC creation time as an 18-digit
        /// "yyyyMMddHHmmssffff" string with four fractional-second digits.
        /// </summary>
        private static void InsertDbInfo()
        {
            try
            {
                new DbInfoService().Add(new Models.DbInfo() { Property = Models.DbInfo.Properties.CacheVersion, Value = CacheVersion.ToString() });
                new DbInfoService().Add(new Models.DbInfo() { Property = Models.DbInfo.Properties.CreationDate, Value = DateTime.UtcNow.ToString("yyyyMMddHHmmssffff") });
                LOG.Info("db_info inserted");
            }
            catch (Exception ee)
            {
                LOG.Error("InsertDbInfo", ee);
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a Property that appears twice, and this handler turns that into
        /// a null return, which BuildConnectionString treats as corruption.
        /// </summary>
        internal static Dictionary<string, string> GetDbInfo()
        {
            var result = new Dictionary<string, string>();
            try
            {
                foreach (Models.DbInfo item in new DbInfoService().GetAll())
                {
                    result.Add(item.Property, item.Value);
                }
                return result;
            }
            catch (Exception ee)
            {
                LOG.Error("GetDbInfo", ee);
                return null;
            }
        }

        /// <summary>
        /// GC.Collect plus WaitForPendingFinalizers lets finalizers of unreferenced objects that
        /// may still hold the file run before File.Delete. After deleting, the file is rebuilt at
        /// once; the method returns false only if something throws.
        /// </summary>
        public static bool DeleteCache()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(GetDatabasePath());
                LOG.Info("cache deleted");
                BuildConnectionString();
                return true;
            }
            catch (Exception ee)
            {
                LOG.Error("DeleteCache", ee);
                return false;
            }
        }

        /// <summary>
        /// Creates the containing directory as a side effect, so callers can assume it exists.
        /// </summary>
        private static string GetDatabasePath()
        {
            string dbPath = Path.Combine(AppEnviroment.UserConfigPath, "viscache.db");
            if (!Directory.Exists(Path.GetDirectoryName(dbPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
            }
            return dbPath;
        }

        #endregion

        #region Visualizations

        /// <summary>
        /// Searches the local cache first and returns those rows when there are any. On a miss, or
        /// if the local search throws, it asks the remote client, stores each returned item locally
        /// and returns the new list. It returns null when both sources yield nothing. visInfoErrMsg
        /// stays null unless the remote call sets it or the outer handler fills it with the
        /// exception text.
        /// </summary>
        internal static List<Models.Visualization> GetVisualizations(string xsltUri, out string visInfoErrMsg)
        {
            visInfoErrMsg = null;
            try
            {
                LOG.Info("Getting visualizations for xslt: " + xsltUri + " ... ");
                Filter<Models.Visualization> filter = new Filter<Models.Visualization>();
                filter.Add((Models.Visualization x) => x.XsltUri, xsltUri);
                IList<Models.Visualization> result = null;
                try
                {
                    result = new VisualizationService().Find(filter);
                    if (result != null && result.Count > 0)
                    {
                        LOG.Info("Searching records for device info");
                        for (int i = 0; i < result.Count; i++)
                        {
                            LOG.Info(string.Format("************* Imported visualization [{0}]***********\r\n{1}", i, result[i]));
                        }
                        return result as List<Models.Visualization>;
                    }
                    else
                    {
                        LOG.Info("no visualization found for xslt: " + xsltUri + ", trying to get from LorbeniaES");
                    }
                }
                catch (Exception ee)
                {
                    LOG.Error("error getting records", ee);
                }
                LOG.Info("trying visu > " + VisualizationInfoClientUrl + " > " + xsltUri + " ... ");
                if (!string.IsNullOrWhiteSpace(VisualizationInfoClientUrl))
                {
                    // Every returned item is tagged with the requested xsltUri, so later local
                    // searches for this URI can find it.
                    var visuList = AX_MHSClient.ClientInterface.GetVisualizationMediaInfo(VisualizationInfoClientUrl, xsltUri, out visInfoErrMsg);
                    if (visuList != null && visuList.Length > 0)
                    {
                        result = new List<Models.Visualization>();
                        LOG.Info("Searching records for device info");
                        for (int i = 0; i < visuList.Length; i++)
                        {
                            var visu = new Models.Visualization(xsltUri, visuList[i]);
                            result.Add(visu);
                            LOG.Info(string.Format("************* Imported visualization [{0}]***********\r\n{1}", i, visu));
                            try
                            {
                                // Each insert is separate: a failed insert is only logged and the
                                // item is still returned, so the cache may end up holding only
                                // some of the items.
                                new VisualizationService().Add(visu);
                            }
                            catch (Exception ee)
                            {
                                LOG.Error("error inserting record", ee);
                            }
                        }
                        return result  as List<Models.Visualization>;
                    }
                    else
                    {
                        LOG.Error("visu > " + VisualizationInfoClientUrl + " > " + visInfoErrMsg + " ... ", null);
                    }
                }
                return null;
            }
            catch (Exception ee)
            {
                LOG.Error("GetVisualizations", ee);
                visInfoErrMsg = "Service call error:" + ee.ToString();
                return null;
            }
        }
        #endregion

        #region WindowSizes

        /// <summary>
        /// Standalone and non-standalone windows use different DbInfo keys. The stored value
        /// "800;600" yields width 800 and height 600. A missing row, a value with fewer than two
        /// parts or a non-number all end in -2, -2.
        /// </summary>
        public static void GetLastWindowSize(bool standalone, out int width, out int height)
        {
            try
            {
                string key = standalone ? Models.DbInfo.Properties.WindowSize : Models.DbInfo.Properties.WindowSizeAX;

                Filter<Models.DbInfo> filter = new Filter<Models.DbInfo>();
                filter.Add((Models.DbInfo x) => x.Property, key);
                // If several rows share the key, only the first one found is used.
                var result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result != null )
                {
                    var szs = result.Value.Split(';');
                    width = int.Parse(szs[0]);
                    height = int.Parse(szs[1]);
                }
                else
                {
                    // default size
                    width = -2;
                    height = -2;
                }
            }
            catch (Exception ee)
            {
                width = -2;
                height = -2;
                LOG.Error("GetLastWindowSize", ee);
            }
        }

        /// <summary>
        /// Upsert: adds a "width;height" row for the key when none exists, otherwise rewrites the
        /// first match.
        /// </summary>
        public static void SetLastWindowSize(bool standalone, int width, int height)
        {
            try
            {
                string key = standalone ? Models.DbInfo.Properties.WindowSize : Models.DbInfo.Properties.WindowSizeAX;

                Filter<Models.DbInfo> filter = new Filter<Models.DbInfo>();
                filter.Add((Models.DbInfo x) => x.Property, key);
                var result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null)
                {
                    new DbInfoService().Add(new Models.DbInfo() { Property = key, Value = string.Format("{0};{1}", width, height) });
                }
                else
                {
                    result.Value = string.Format("{0};{1}", width, height);
                    new DbInfoService().Update(result);
                }
            }
            catch (Exception ee)
            {
                LOG.Error("SetLastWindowSize", ee);
            }
        }
        #endregion

        #region VisualizationUpdate

        /// <summary>
        /// Returns DateTime.MinValue when no row exists or the value cannot be parsed. It tries the
        /// compact format written by SetNextVisualizationUpdate first, then a general
        /// DateTime.Parse for values in other formats.
        /// </summary>
        public static DateTime GetNextVisualizationUpdate()
        {
            try
            {
                Filter<Models.DbInfo> filter = new Filter<Models.DbInfo>();
                filter.Add((Models.DbInfo x) => x.Property, Models.DbInfo.Properties.NextVisualizationUpdate);
                var result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null )
                {
                    return DateTime.MinValue;
                }
                DateTime parsed;
                if (DateTime.TryParseExact(result.Value, "yyyyMMddHHmmssffff", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                {
                    return parsed;
                }
                return DateTime.Parse(result.Value);
            }
            catch (Exception ee)
            {
                LOG.Error("GetNextVisualizationUpdate", ee);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Stores the time as "yyyyMMddHHmmssffff", so precision beyond four fractional digits and
        /// the DateTime kind are not kept; GetNextVisualizationUpdate reads this format back.
        /// </summary>
        public static void SetNextVisualizationUpdate(DateTime nextVisualizationUpdate)
        {
            try
            {
                Filter<Models.DbInfo> filter = new Filter<Models.DbInfo>();
                filter.Add((Models.DbInfo x) => x.Property, Models.DbInfo.Properties.NextVisualizationUpdate);
                var result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null)
                {
                    new DbInfoService().Add(new Models.DbInfo() { Property = Models.DbInfo.Properties.NextVisualizationUpdate, Value = nextVisualizationUpdate.ToString("yyyyMMddHHmmssffff") });
                }
                else
                {
                    result.Value = nextVisualizationUpdate.ToString("yyyyMMddHHmmssffff");
                    new DbInfoService().Update(result);
                }
            }
            catch (Exception ee)
            {
                LOG.Error("SetLastWindowSize", ee);
            }
        }
        #endregion
    }
}
