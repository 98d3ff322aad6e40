/*
 * Keeps a local SQLite cache of signing and issuer certificates, CRLs, OCSP responses, up to three
 * remembered signing certificates and a few setting rows, behind one static facade. The static
 * constructor sets the shared ConnectionString once. If the database file is absent, it creates
 * the file, its tables and its version rows. If the file exists, it opens it, and deletes and
 * rebuilds it when the stored version is older or cannot be read. Public methods build new service
 * objects for each operation and log failures instead of throwing. Those that return a value fall
 * back to null, -1, false, true, -2, a partial dictionary or their own input.
 */
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Cache.Services;
using Lorbenia.Beldebex.DSigner.Cache.Utility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text; 

namespace Lorbenia.Beldebex.DSigner.Cache
{
    public static class CacheManager
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(CacheManager).FullName);

        private static Version CacheVersion = new Version("1.0.0.3");
        
        /// <summary>
        /// Upper bound on StoredSigningCertificate rows. StoreSigningCertificate evicts one row
        /// before adding once this many exist.
        /// </summary>
        private static readonly int MAX_STORED_CERTS = 3;

        /// <summary>
        /// Stays null if building fails before assignment. Once non-empty, later
        /// BuildConnectionString calls skip the existing-file branch, so the version check runs at
        /// most once per process unless the file is deleted.
        /// </summary>
        public static string ConnectionString = null;

        /// <summary>
        /// Runs once, before the first use of any member, so the database exists and has been
        /// version-checked before any cache call.
        /// </summary>
        static CacheManager()
        {
            BuildConnectionString();
        }

        /// <summary>
        /// Handles two cases. A missing file is created and seeded. An existing file is opened only
        /// while ConnectionString is still empty. DeleteCache calls back into this method after
        /// removing the file, so a rejected database is rebuilt through the missing-file branch.
        /// </summary>
        private static void BuildConnectionString() 
        {
            try
            {
                LOG.Info("Building connection string for cache...");
                string sDatabasePath = GetDatabasePath();
                LOG.Info("Cache database file path: " + sDatabasePath);
                if (!File.Exists(sDatabasePath))
                {
                    LOG.Info("Cache database file does not exist.");
                    // A false result stops creation with an exception. The outer catch logs it and
                    // leaves ConnectionString null.
                    if (new DbInfoService().InitDatabase(sDatabasePath))
                    {
                        ConnectionString = string.Format("Data Source={0};Version=3;", sDatabasePath);
                        new DbInfoService().CreateDatabase(new[] { typeof(SigningCertificate), typeof(IssuerCertificate), typeof(CRL), typeof(OCSPResponse), typeof(DbInfo), typeof(StoredSigningCertificate) }); // create tables in db
                        LOG.Info("Cache database created.");
                        // Writes the version and creation-time rows that the existing-file branch
                        // later reads back.
                        InsertDbInfo();
                    }
                    else
                    {
                        throw new Exception("Unable to create cache database");
                    }
                }
                else if (String.IsNullOrEmpty(ConnectionString)) 
                {
                    // database file is existing, try to open it
                    try 
                    {
                        ConnectionString = string.Format("Data Source={0};Version=3;", sDatabasePath);

                        // GetDbInfo catches its own errors and returns an empty or partial
                        // dictionary. A missing key then throws KeyNotFoundException on the next
                        // line, and the catch below deletes the cache. An empty or unreadable
                        // DbInfo table therefore also leads to a rebuild.
                        Dictionary<String, String> info = CacheManager.GetDbInfo();
                        if (info != null)
                        {
                            LOG.Info(string.Format("Cache database version {0} (CreatedAt={1})", info[DbInfo.Properties.CacheVersion], info[DbInfo.Properties.CreationDate]));
                            // test the cache version
                            if (info[DbInfo.Properties.CacheVersion] == null || (new Version(info[DbInfo.Properties.CacheVersion]) < CacheVersion))
                            {
                                LOG.Warn("Cache database version is not compatible. Current version is " + CacheVersion.ToString(), null);
                                DeleteCache(); // delete cache due to an incompatible version
                            }
                        }
                    }
                    catch (Exception ex) // an exception occurred, when we try to open or read the database
                    {
                        LOG.Error("Building connection string incompatibility error: ", ex);
                        // Any failure to open or read the existing file is treated like an
                        // incompatible version: the file is deleted and rebuilt.
                        DeleteCache();
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error("BuildConnectionString failed.", ex);
            }

        }

        /// <summary>
        /// Each failure is only logged. If the first Add throws, the creation-date row is also
        /// skipped, and the next start treats the database as incompatible.
        /// </summary>
        private static void InsertDbInfo() {
            try
            {
                new DbInfoService().Add(new DbInfo { Property = DbInfo.Properties.CacheVersion, Value = CacheVersion.ToString() });
                new DbInfoService().Add(new DbInfo { Property = DbInfo.Properties.CreationDate, Value = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff") });
                LOG.Info("DbInfo added to cache database.");
            }
            catch (Exception ex) {
                LOG.Error("InsertDbInfo failed.", ex);
            }
        }

        /// <summary>
        /// Maps each DbInfo Property to its Value. A duplicate Property makes Add throw; the catch
        /// then returns the pairs gathered so far, so callers get a dictionary even on failure.
        /// </summary>
        public static Dictionary<String, String> GetDbInfo() {
            Dictionary<String, String> result = new Dictionary<string, string>();
            try
            {
                foreach (DbInfo item in new DbInfoService().GetAll())
                {
                    result.Add(item.Property, item.Value);
                }
                return result;
            }
            catch (Exception ex) {
                LOG.Error("GetDbInfo failed.", ex);
                return result;
            }
        }

        /// <summary>
        /// Returns false if the file cannot be deleted, for example while it is still open. The
        /// rebuild runs only after a successful delete.
        /// </summary>
        public static Boolean DeleteCache() {
            try
            {
                // Forces collection and finalization first, so that objects waiting to be
                // finalized can release their handles on the file before File.Delete runs.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(GetDatabasePath());
                LOG.Info("Cache deleted.");
                BuildConnectionString();
                return true;
            }
            catch (Exception ex) 
            {
                LOG.Error("DeleteCache failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Visszaadja a cache fájl nevét.
        /// </summary>
        private static string GetDatabasePath()
        {
            string localAppDataFolder = null;

            // The per-user Shell Folders value is tried first. A missing key or an empty value
            // falls through to Environment.GetFolderPath.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            if (registryKey != null)
            {
                // The default of "" makes a missing value end up as an empty string rather than
                // null, which the whitespace check below catches.
                localAppDataFolder = registryKey.GetValue("Local AppData", "").ToString();
            }

            if (String.IsNullOrWhiteSpace(localAppDataFolder))
            {
                localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }

            if (String.IsNullOrWhiteSpace(localAppDataFolder))
            {
                throw new Exception("Unable to retrieve LocalApplicationData path.");
            }


            // Example: C:\Users\x\AppData\Local plus "Lorbenia\DSigner .NET\store.db". The directory
            // is created on demand, so this getter has a side effect.
            string databasePath = Path.Combine(localAppDataFolder, @"Lorbenia\DSigner .NET", @"store.db");

            if (!Directory.Exists(Path.GetDirectoryName(databasePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(databasePath));
            }

            return databasePath;
        }

        /// <summary>
        /// Deletes CRL and OCSP rows whose NextUpdate is missing or earlier than T. Both sides are
        /// converted with strftime('%s') to whole Unix seconds, so rows within the same second as T
        /// are kept. T is formatted as given, without time-zone conversion.
        /// </summary>
        public static void CleanCache(DateTime T) {
            try
            {
                new CrlService().Delete(String.Format("NextUpdate IS NULL OR strftime('%s', NextUpdate) < strftime('%s', '{0}')", T.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")));
                new OcspService().Delete(String.Format("NextUpdate IS NULL OR strftime('%s', NextUpdate) < strftime('%s', '{0}')", T.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")));
                LOG.Info(String.Format("Cache cleaned with time '{0}'.", T.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")));
            } catch (Exception ex) {
                LOG.Error("CleanCache failed.", ex);
            }
        }

        /// <summary>
        /// Drops remembered certificates whose NotAfter is missing or falls before T. For example,
        /// with T = 2030-01-01 00:00:00.000, a row with NotAfter 2029-12-31 is removed.
        /// </summary>
        public static void CleanInvalidStoredSigningCertificates(DateTime T)
        {
            try
            {
                new StoredSigningCertificateService().Delete(String.Format("NotAfter IS NULL OR strftime('%s', NotAfter) < strftime('%s', '{0}')", T.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")));
                LOG.Info(String.Format("StoredSigningCertificate cache cleaned with time '{0}'.", T.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff")));
            }
            catch (Exception ex)
            {
                LOG.Error("CleanInvalidStoredSigningCertificates failed.", ex);
            }
        }

        /// <summary>
        /// Returns null both when nothing is stored and on failure. Otherwise the list is ordered
        /// by SubjectName, then NotAfter, then Sha1Thumbprint, giving a stable display order.
        /// </summary>
        public static List<StoredSigningCertificate> GetStoredSigningCertificates() 
        {
            try
            {
                IList<StoredSigningCertificate> storedSigningCertificates = new StoredSigningCertificateService().GetAll();
                if (storedSigningCertificates == null || storedSigningCertificates.Count == 0)
                {
                    LOG.Info("There is no stored signing certficate in cache.");
                    return null;
                }
                if (storedSigningCertificates.Count > 1) 
                { 
                    storedSigningCertificates = storedSigningCertificates.OrderBy(x => x.SubjectName).ThenBy(x => x.NotAfter).ThenBy(x => x.Sha1Thumbprint).ToList();
                }

                StringBuilder logString = new StringBuilder();

                // Builds the log text with one tab-indented line per certificate, numbered from 0
                // in the sorted order.
                for (int i = 0; i < storedSigningCertificates.Count; i++)
                {
                    logString.AppendLine(String.Format("\t#{0}: Subject='{1}' Issuer='{2}' CryptoServiceProvider='{3}'", i, storedSigningCertificates[i].SubjectName, storedSigningCertificates[i].IssuerName, storedSigningCertificates[i].CryptoServiceLocator));
                }

                LOG.Info(("Stored signing certificates retireved from cache:" + Environment.NewLine + logString.ToString()).TrimEnd('\r', '\n'));
                return storedSigningCertificates as List<StoredSigningCertificate>;
            }
            catch (Exception ex)
            {
                LOG.Error("GetStoredSigningCertificate failed.", ex);
                return null;
            }
        }

        /// <summary>
        /// Inserts or refreshes by Sha1Thumbprint while keeping at most MAX_STORED_CERTS rows. If
        /// GetAll returns null, nothing is stored and nothing is logged.
        /// </summary>
        public static void StoreSigningCertificate(StoredSigningCertificate newStoredSigningCertificate) 
        {
            try
            {
                IList<StoredSigningCertificate> storedSigningCertificates = new StoredSigningCertificateService().GetAll();
                if (storedSigningCertificates != null)
                {
                    StoredSigningCertificate existingStoredSigningCertificate = storedSigningCertificates.Where(x => x.Sha1Thumbprint == newStoredSigningCertificate.Sha1Thumbprint).FirstOrDefault();
                    if (existingStoredSigningCertificate != null)
                    {
                        // Copies the existing row's id into the caller's object, so the Update
                        // overwrites that row instead of adding a duplicate. The caller's instance
                        // is changed as a side effect.
                        newStoredSigningCertificate.StoredSigningCertificateId = existingStoredSigningCertificate.StoredSigningCertificateId;
                        new StoredSigningCertificateService().Update(newStoredSigningCertificate);
                    }
                    else if (storedSigningCertificates.Count < MAX_STORED_CERTS)
                    {
                        new StoredSigningCertificateService().Add(newStoredSigningCertificate);
                    }
                    else 
                    {
                        // Evicts the row with the earliest LastUsed value. For example, with three
                        // rows last used on the 1st, 5th and 9th, the one from the 1st is deleted
                        // before the new certificate is added.
                        StoredSigningCertificate lastUsedStoredSigningCertificate = storedSigningCertificates.OrderBy(x => x.LastUsed).First();
                        new StoredSigningCertificateService().Delete(String.Format("StoredSigningCertificateId = '{0}'", lastUsedStoredSigningCertificate.StoredSigningCertificateId));
                        new StoredSigningCertificateService().Add(newStoredSigningCertificate);
                    }
                    LOG.Info("Signing certificate stored in cache: Subject='" + newStoredSigningCertificate.SubjectName + "' Issuer='" + newStoredSigningCertificate.IssuerName + "' CryptoServiceProvider='" + newStoredSigningCertificate.CryptoServiceLocator + "'");
                }
            }
            catch (Exception ex)
            {
                LOG.Error("StoreSigningCertificate failed.", ex);
            }
        }

        /// <summary>
        /// Writes the whole object back through Update, so any changed field is persisted, not only
        /// the usage data.
        /// </summary>
        public static void UpdateStoredSigningCertificateUsage(StoredSigningCertificate storedSigningCertificate)
        {
            try
            {
                new StoredSigningCertificateService().Update(storedSigningCertificate);
                LOG.Info("Stored signing certificate updated in cache.");
            }
            catch (Exception ex)
            {
                LOG.Error("UpdateStoredSigningCertificateUsage failed.", ex);
            }
        }

        /// <summary>
        /// Deletes by StoredSigningCertificateId, so the argument must carry the id of a stored
        /// row. A null argument or an unknown id is only logged or matches nothing.
        /// </summary>
        public static void RemoveStoredSigningCertificate(StoredSigningCertificate storedSigningCertificate)
        {
            try
            {
                new StoredSigningCertificateService().Delete(String.Format("StoredSigningCertificateId = '{0}'", storedSigningCertificate.StoredSigningCertificateId));
                LOG.Info(String.Format("Stored signing certificate (Sha1Thumbprint='{0}') removed from cache", storedSigningCertificate.Sha1Thumbprint));
            }
            catch (Exception ex)
            {
                LOG.Error("RemoveStoredSigningCertificate failed.", ex);
            }
        }

        /// <summary>
        /// Looks up by the Issuer and SerialNumber pair and returns the first match. Returns null
        /// when nothing matches or the lookup fails.
        /// </summary>
        public static SigningCertificate GetSigningCertificate(string issuer, string serialNumber)
        {
            try
            {
                Filter<SigningCertificate> filter = new Filter<SigningCertificate>();
                filter.Add(x => x.Issuer, issuer);
                filter.Add(x => x.SerialNumber, serialNumber);
                IList<SigningCertificate> result = new ScService().Find(filter);
                if (result == null || result.Count == 0)
                {
                    LOG.Info("Signing certificate is not in cache.");
                    return null;
                }
                LOG.Info("Signing certificate retrieved from cache.");
                return result[0];
            }
            catch (Exception ex) 
            {
                LOG.Error("GetSigningCertificate failed.", ex);
                return null;
            }
        }

        /// <summary>
        /// An IssuerCert of -1 means the signing certificate holds no issuer row id. In that case
        /// the issuer is searched by Subject equal to sc.Issuer and SubjectKeyID equal to
        /// sc.AuthorityKeyID. Any other value is used as a row id. A null sc throws inside the try
        /// and yields null.
        /// </summary>
        public static IssuerCertificate GetIssuerCertificate(SigningCertificate sc)
        {
            try
            {
                if (sc.IssuerCert == -1)
                {
                    Filter<IssuerCertificate> filter = new Filter<IssuerCertificate>();
                    filter.Add(x => x.Subject, sc.Issuer);
                    filter.Add(x => x.SubjectKeyID, sc.AuthorityKeyID);
                    IList<IssuerCertificate> result = new IcService().Find(filter);
                    if (result != null && result.Count > 0)
                    {
                        LOG.Info("Issuer certificate retrieved from cache by Issuer+AuthorityKeyID.");
                        return result[0];
                    }
                    LOG.Info("Issuer certificate was not found in cache by Issuer+AuthorityKeyID.");
                    return null;
                }
                else
                {
                    var ic = new IcService().GetById(sc.IssuerCert);
                    if (ic == null)
                    {
                        LOG.Info("Issuer certificate was not found in cache by ID.");
                    }
                    else
                    {
                        LOG.Info("Issuer certificate retrieved from cache by ID.");
                    }
                    return ic;
                }
            }
            catch (Exception ex)
            {
                LOG.Error("GetSigningCertificate failed.", ex);
                return null;
            }
        }

        /// <summary>
        /// Matches on the stored download URL and returns the first row, or null when none matches
        /// or the query fails.
        /// </summary>
        public static CRL GetCRL(string URL)
        {
            try
            {
                Filter<CRL> filter = new Filter<CRL>();
                filter.Add(x => x.httpc_url, URL);

                IList<CRL> result = new CrlService().Find(filter);
                if (result == null || result.Count == 0)
                {
                    return null;
                }
                return result[0];
            }
            catch (Exception ex)
            {
                LOG.Error("GetCRLs failed.", ex);
                return null;
            }
        }

        /// <summary>
        /// Re-reads the row by its new id so the caller receives the stored version, id included.
        /// On failure it returns the argument unchanged, so a null check cannot detect the error.
        /// </summary>
        public static SigningCertificate InsertSigningCertificate(SigningCertificate sc)
        {
            try
            {
                long scID = new ScService().Add(sc);
                LOG.Info("Signing certificate added to cache.");
                return new ScService().GetById(scID);
            }
            catch (Exception ex)
            {
                LOG.Error("InsertSigningCertificate failed.", ex);
                return sc;
            }
        }

        /// <summary>
        /// Returns the new row id, or -1 on failure. That matches the "no issuer row" value that
        /// GetIssuerCertificate checks, so storing the result in IssuerCert makes later lookups
        /// fall back to the key-ID search.
        /// </summary>
        public static long InsertIssuerCertificate(IssuerCertificate ic)
        {
            try
            {
                long result = new IcService().Add(ic);
                LOG.Info("Issuer certificate added to cache.");
                return result;
            }
            catch (Exception ex)
            {
                LOG.Error("InsertIssuerCertificate failed.", ex);
                return -1;
            }
        }

        /// <summary>
        /// Passes the CRL to the service's Replace rather than Add. Returns the service's result,
        /// or -1 on failure.
        /// </summary>
        public static long ReplaceCRL(CRL crl)
        {
            try
            {
                long result = new CrlService().Replace(crl);
                LOG.Info("CRL added to cache.");
                return result;
            }
            catch (Exception ex)
            {
                LOG.Error("InsertCRL failed.", ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns the service's result for the new row, or -1 on failure.
        /// </summary>
        public static long InsertOCSPResponse(OCSPResponse ocspResponse)
        {
            try
            {
                long result = new OcspService().Add(ocspResponse);
                LOG.Info("OCSP response added to cache.");
                return result;
            }
            catch (Exception ex)
            {
                LOG.Error("InsertOCSPResponse failed.", ex);
                return -1;
            }
        }

        public static void UpdateSigningCertificate(SigningCertificate sc)
        {
            try
            {
                new ScService().Update(sc);
                LOG.Info("Signing certificate updated in cache.");
            }
            catch (Exception ex)
            {
                LOG.Error("UpdateSigningCertificate failed.", ex);
            }
        }

        /// <summary>
        /// Defaults to true when no row exists, when the stored text is not "True" or "False"
        /// (compared case-insensitively), or when the query fails.
        /// </summary>
        public static Boolean GetWarningVisibility()
        {
            try
            {
                Filter<DbInfo> filter = new Filter<DbInfo>();
                filter.Add(x => x.Property, DbInfo.Properties.WarningVisibility);
                DbInfo result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null)
                {
                    return true;
                }
                else 
                {
                    return Convert.ToBoolean(result.Value);
                }
            }
            catch (Exception ex)
            {
                LOG.Error("GetWarningVisibility failed.", ex);
                return true;
            }
        }

        /// <summary>
        /// Inserts the row on first use and updates it afterwards. bool.ToString writes "True" or
        /// "False", which Convert.ToBoolean reads back.
        /// </summary>
        public static void SetWarningVisibility(Boolean visible)
        {
            try
            {
                Filter<DbInfo> filter = new Filter<DbInfo>();
                filter.Add(x => x.Property, DbInfo.Properties.WarningVisibility);
                DbInfo result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null)
                {
                    new DbInfoService().Add(new DbInfo { Property = DbInfo.Properties.WarningVisibility, Value = visible.ToString() });
                    return;
                }
                else
                {
                    result.Value = visible.ToString();
                    new DbInfoService().Update(result);
                    return;
                }
            }
            catch (Exception ex)
            {
                LOG.Error("SetWarningVisibility failed.", ex);
            }
        }

        /// <summary>
        /// Parses "width;height", for example "800;600" gives 800 and 600. A missing row, a value
        /// without ';' or non-numeric parts all yield -2 and -2. The catch must also assign both
        /// out parameters, because every exit path has to.
        /// </summary>
        public static void GetLastWindowSize(out int width, out int height) 
        {
            try
            {
                Filter<DbInfo> filter = new Filter<DbInfo>();
                filter.Add(x => x.Property, DbInfo.Properties.WindowSize);
                DbInfo result = new DbInfoService().Find(filter).FirstOrDefault();
                if(result != null)
                {
                    string[] parts = result.Value.Split(';');
                    width = Int32.Parse(parts[0]);
                    height = Int32.Parse(parts[1]);
                }
                else
                {
                    width = -2;
                    height = -2;
                }
            }
            catch (Exception ex)
            {
                width = -2;
                height = -2;

                LOG.Error("GetLastWindowSize failed.", ex);
            }
        }

        /// <summary>
        /// Inserts or updates the single size row. For example, 1024 by 768 is stored as
        /// "1024;768", the format GetLastWindowSize splits on ';'.
        /// </summary>
        public static void SetLastWindowSize(int width, int height) 
        {
            try
            {
                Filter<DbInfo> filter = new Filter<DbInfo>();
                filter.Add(x => x.Property, DbInfo.Properties.WindowSize);
                DbInfo result = new DbInfoService().Find(filter).FirstOrDefault();
                if (result == null)
                {
                    new DbInfoService().Add(new DbInfo { Property = DbInfo.Properties.WindowSize, Value = String.Format("{0};{1}", width, height) });
                    return;
                }
                else
                {
                    result.Value = String.Format("{0};{1}", width, height);
                    new DbInfoService().Update(result);
                    return;
                }
            }
            catch (Exception ex)
            {
                LOG.Error("SetLastWindowSize failed.", ex);
            }
        }

    }
}
