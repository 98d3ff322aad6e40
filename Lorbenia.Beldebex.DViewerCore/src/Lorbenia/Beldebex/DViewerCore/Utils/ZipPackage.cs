/*
 * Loads a ZIP-based signed package from bytes and sorts its entries into groups by a pattern on
 * the file name. The groups are signatures, time stamps, data, certificates, revocation data,
 * timestamp tokens, a manifest and other files. Every signature and time stamp is then checked
 * through SignedContainer. The constructor does all parsing and verification, and any failure
 * leaves the package invalid with the message in lastError. Guarded methods need a valid package
 * and report failures as null or false plus lastError. Setters replace entry content and mark the
 * package modified, after which BuildArchive writes a new archive rather than returning the
 * original bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	/// <summary>
	/// ZIP package class
	/// </summary>
	internal sealed class ZipPackage
    {
        /// <summary>
        /// Original archive bytes, returned unchanged by BuildArchive while nothing has been
        /// modified.
        /// </summary>
        private byte[] data;
        private string fileName;
		/// <summary>
		/// Message of the last failure, set by the constructor and by any guarded method that
		/// catches an exception; it is not cleared on success.
		/// </summary>
		private string lastError;
		
        /// <summary>
        /// Becomes true only after parsing and both verifications finish. While it is false, every
        /// method that checks it fails; GetLastError, GetLatestDate, Signatures,
        /// GetTimestampSignatures and IsValid do not check it.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Set by SetSignatureData and SetTimestampData; it switches BuildArchive from returning
        /// data to rebuilding the archive.
        /// </summary>
        private bool modified;
		
		/// <summary>
		/// Earliest last-write time among the entries that have one; it stays null when no entry
		/// has a time.
		/// </summary>
		private DateTime? latestDate;
		
		/// <summary>
		/// Entry groups filled by ParseArchive. Each entry lands in at most one group, and entries
		/// whose name part is blank, or whose type match is empty, are dropped.
		/// </summary>
		private List<ArchiveItem> signatureFiles;
		private List<ArchiveItem> timestampFiles;
		private List<ArchiveItem> packageFiles;
		private List<ArchiveItem> certificateFiles;
		private List<ArchiveItem> revocationFiles;
		private List<ArchiveItem> timestampTokenFiles;
		private List<ArchiveItem> otherFiles;
		/// <summary>
		/// Only the last manifest entry found is kept.
		/// </summary>
		private ArchiveItem manifestFile;
		
		/// <summary>
		/// Verification results, in the same order as signatureFiles.
		/// </summary>
		private List<SignedContainer> signatures;
		/// <summary>
		/// Kept in the same newest-first order as the sorted timestampFiles.
		/// </summary>
		private List<SignedContainer> timestampSignatures;

        /// <summary>
		/// Konstruktor, načte soubory archivu a ověří obsažené signatury.
		/// </summary>
		/// <param name="fileBytes"></param>
		/// <param name="fileName"></param>
        public ZipPackage(byte[] fileBytes, string fileName)
        {
            // The order matters, because both verifications read the lists ParseArchive builds.
            // Any exception from the three steps is caught, so bad input yields an object whose
            // IsValid returns false.
            try
            {
                data = fileBytes;
                this.fileName = fileName;

                ParseArchive();
                VerifySignatures();
                VerifyTimestamps();

                valid = true;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081355) + ex.ToString();
                valid = false;
            }
        }
		
        /// <summary>
		/// Posledni chyba
		/// </summary>
        public string GetLastError()
        {
            return lastError;
        }
		
        /// <summary>
		/// Datum nejstaršího souboru v archivu
		/// </summary>
        public DateTime? GetLatestDate()
        {
            // Earliest last-write time found by ParseArchive, or null if no entry had one.
            return latestDate;
        }

        /// <summary>
        /// Seznam ověřených signatur.
        /// </summary>
        public List<SignedContainer> Signatures { get => signatures; }

        /// <summary>
        /// Seznam ověřených signatur časových razítek.
        /// </summary>
        public List<SignedContainer> GetTimestampSignatures()
        {
            return timestampSignatures;
        }
		
		/// <summary>
		/// Zda byl archiv úspěšně načten a ověřen
		/// </summary>
		public bool IsValid()
        {
            return valid;
        }

        /// <summary>
        /// Zda archiv obsahuje časová razítka
        /// </summary>
        public bool HasTimestamps()
        {
            try
            {
                // On an invalid package this records a message in lastError and returns false, the
                // same result as having no time stamps.
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                return timestampFiles.Count > 0;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081388) + ex.ToString();
                return false;
            }
        }
		
		/// <summary>
		/// Certificate files
		/// </summary>
        public List<byte[]> GetCertificates()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Reads each certificate entry into a new list in archive order; an empty group
                // gives an empty list, while an invalid package gives null.
                List<byte[]> contB = new List<byte[]>(certificateFiles.Count);
                foreach (ArchiveItem file in certificateFiles) { contB.Add(file.ReadAllContent()); }
                return contB;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081294) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Revocation data files
		/// </summary>
        public List<byte[]> GetRevocationData()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Same pattern as GetCertificates, applied to the revocation entries.
                List<byte[]> contB = new List<byte[]>(revocationFiles.Count);
                foreach (ArchiveItem file in revocationFiles) { contB.Add(file.ReadAllContent()); }
                return contB;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081320) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Timestamp token files
		/// </summary>
        public List<byte[]> GetTimestampTokens()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Same pattern as GetCertificates, applied to the timestamp token entries.
                List<byte[]> contB = new List<byte[]>(timestampTokenFiles.Count);
                foreach (ArchiveItem file in timestampTokenFiles) { contB.Add(file.ReadAllContent()); }
                return contB;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081330) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Package data files
		/// </summary>
        public List<byte[]> GetPackageData()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Same pattern as GetCertificates, applied to the package data entries.
                List<byte[]> contB = new List<byte[]>(packageFiles.Count);
                foreach (ArchiveItem file in packageFiles) { contB.Add(file.ReadAllContent()); }
                return contB;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081498) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Other files
		/// </summary>
        public List<ArchiveItem> GetOtherFiles()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Returns the stored list itself, so changes the caller makes to it also change
                // what BuildArchive writes.
                return otherFiles;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081535) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Manifest file
		/// </summary>
        public byte[] GetManifest()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // With no manifest entry, manifestFile is null, so the call throws and the method
                // returns null with lastError set.
                return manifestFile.ReadAllContent();
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081435) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Manifest file in B64 base format
		/// </summary>
        public string GetManifestBase64()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                return Convert.ToBase64String(manifestFile.ReadAllContent());
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081451) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Přepíše obsah souboru signatury
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tspReq"></param>
		/// <param name="force"></param>
        public bool SetSignatureData(long index, byte[] tspReq, bool force)
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Without force, a signature whose file name appears inside any time stamp's
                // signature value is refused; HasTimestamps skips that search when there are no
                // time stamp files.
                if (!force && HasTimestamps() && IsSignatureTimestamped(index)) { throw new Exception(StringResources.GetString(1964081464)); }

                // index is cast to int; an out-of-range value throws and becomes a false result.
                signatureFiles[(int)index].WriteAllContent(tspReq);
                modified = true;
                return true;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081594) + ex.ToString();
                return false;
            }
        }
		
		/// <summary>
		/// Přepíše obsah souboru časového razítka
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tspResp"></param>
		/// <param name="force"></param>
        public bool SetTimestampData(long index, byte[] tspResp, bool force)
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                // Without force, rewriting is allowed only when the package has at most one time
                // stamp file; with none at all, the indexing below throws and the method returns
                // false.
                if (!force && timestampFiles.Count > 1) { throw new Exception(StringResources.GetString(1964081464)); }

                timestampFiles[(int)index].WriteAllContent(tspResp);
                modified = true;
                return true;
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081729) + ex.ToString();
                return false;
            }
        }
		
		/// <summary>
		/// Vraci aktualni obraz archivu (pripadne archivu po zmenach jeho souboru)
		/// </summary>
        public byte[] BuildArchive()
        {
            try
            {
                if (!valid) { throw new Exception(StringResources.GetString(1964081371)); }

                //Pokud byl nektery soubor zmenen, sestavi se novy archiv, jinak jsou vracena puvodni data
                if (modified)
                {
                    MemoryStream ms = new MemoryStream();
                    PackageArchive za = PackageArchive.Create(ms, string.Empty);
                    List<ArchiveItem> allContent = new List<ArchiveItem>();
                    // The manifest goes first, followed by the groups in a fixed order. Entries
                    // that belong to no group are not written, so the rebuilt archive leaves them
                    // out.
                    if (manifestFile != null) { allContent.Add(manifestFile); }

                    allContent.AddRange(signatureFiles);
                    allContent.AddRange(timestampFiles);
                    allContent.AddRange(packageFiles);
                    allContent.AddRange(certificateFiles);
                    allContent.AddRange(revocationFiles);
                    allContent.AddRange(timestampTokenFiles);
                    allContent.AddRange(otherFiles);

                    foreach (ArchiveItem ct in allContent)
                    {
                        DateTime dtX;
                        // Entries without a stored time are given the current local time.
                        if (ct.GetLastWriteTime() == null) { dtX = DateTime.Now; } else { dtX = ct.GetLastWriteTime().Value; }

                        // Every entry is written with Deflate, whatever compression method it
                        // originally had.
                        za.Write(PackageArchive.CompressionMethod.Deflate, ct.GetFileName(), new MemoryStream(ct.ReadAllContent()), dtX, string.Empty);
                    }
                    // CloseArchive runs before ms.ToArray so that everything it writes ends up in
                    // the returned bytes.
                    za.CloseArchive();

                    return ms.ToArray();
                }
                else { return data; }
            }
            catch (Exception ex)
            {
                lastError = StringResources.GetString(1964081767) + ex.ToString();
                return null;
            }
        }
		
		/// <summary>
		/// Method scanning all the files in the archive
		/// </summary>
        private void ParseArchive()
        {
            //Zacatek parsovani
            ArchiveItem tempCtFile;
            MemoryStream tempCtStream = null;
            // Reads from its own stream over data, so the stored bytes stay available for
            // BuildArchive.
            PackageArchive za = PackageArchive.Open(new MemoryStream(data), FileAccess.Read);

            //Instance
            signatureFiles = new List<ArchiveItem>();
            timestampFiles = new List<ArchiveItem>();
            packageFiles = new List<ArchiveItem>();
            certificateFiles = new List<ArchiveItem>();
            revocationFiles = new List<ArchiveItem>();
            timestampTokenFiles = new List<ArchiveItem>();
            otherFiles = new List<ArchiveItem>();
            // All groups are recreated on each call, so a repeated parse does not accumulate
            // entries.
            manifestFile = null;

            //Parsovani
            List<PackageArchive.ZipEntry> allEntries = za.GetEntries();
            foreach (PackageArchive.ZipEntry zaEntry in allEntries)
            {
                tempCtStream = new MemoryStream();
                za.Read(zaEntry, tempCtStream);
                tempCtStream.Position = 0;
                tempCtStream.Flush();

                // Names are normalized to backslashes. The trimmed, upper-cased path is then
                // checked against a resource prefix, and a match rejects the whole archive.
                string fName = zaEntry.FileName.Replace('/', '\\');
                if (fName.Trim(new char[] { '\\' }).ToUpper().StartsWith(StringResources.GetString(1964081724))) { throw new Exception(StringResources.GetString(1964081868)); }

                //Vytvoreni souboru
                tempCtFile = new ArchiveItem(fName, tempCtStream.ToArray());
                // Keeps the smallest time seen; for example, a time T1 followed by an earlier time
                // T2 leaves T2.
                if (tempCtFile.GetLastWriteTime().HasValue && (!latestDate.HasValue || tempCtFile.GetLastWriteTime() < latestDate)) { latestDate = tempCtFile.GetLastWriteTime(); }

                //Zaparsovani cesty
                string fileType = Path.GetFileName(fName);
                // The first pattern decides whether the name is classified at all, and the second
                // extracts an upper-cased type code. Codes S, M, A, P and C map directly, two
                // further codes come from StringResources, any other code goes to otherFiles, and
                // an empty match drops the entry.
                if (new Regex(StringResources.GetString(1964081689)).IsMatch(fileType))
                {
                    string matchType = new Regex(StringResources.GetString(1964081675)).Match(fileType).Value.ToUpper();
                    switch (matchType)
                    {
                        case "": break;
                        case "S": signatureFiles.Add(tempCtFile); break;
                        case "M": manifestFile = tempCtFile; break;
                        case "A": timestampFiles.Add(tempCtFile); break;
                        case "P": packageFiles.Add(tempCtFile); break;
                        case "C": certificateFiles.Add(tempCtFile); break;
                        default:
                            if (matchType == StringResources.GetString(1963992065)) { revocationFiles.Add(tempCtFile); }
                            else if (matchType == StringResources.GetString(1964081819)) { timestampTokenFiles.Add(tempCtFile); }
                            else { otherFiles.Add(tempCtFile); }
                            break;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(fileType)) { otherFiles.Add(tempCtFile); }
            }
            za.CloseArchive();
        }
		
		/// <summary>
		/// Ověří signatury; pokud některou nelze ověřit, vyvolá výjimku.
		/// </summary>
        private void VerifySignatures()
        {
            signatures = new List<SignedContainer>(signatureFiles.Count);

            if (manifestFile != null) { manifestFile.ReadAllContent(); }

            foreach (ArchiveItem ctFile in signatureFiles)
            {
                SignedContainer signatureInformation = new SignedContainer(ctFile.GetFileName(), ctFile.ReadAllContent());

                // A single signature that SignedContainer reports invalid aborts verification, and
                // the constructor then marks the whole package invalid.
                if (!signatureInformation.IsValid()) { throw new Exception(StringResources.GetString(1964081808)); }
                signatures.Add(signatureInformation);
            }
        }

        /// <summary>
        /// Seřadí časová razítka od nejnovějšího a ověří je; pokud některé nelze ověřit, vyvolá výjimku.
        /// </summary>
        private void VerifyTimestamps()
        {
            // Sorts newest first by negating CompareTo. Every time stamp file must carry a
            // last-write time, because Value throws otherwise, which also leaves the package
            // invalid.
            timestampFiles.Sort((f, s) => { var first = f.GetLastWriteTime().Value; return -first.CompareTo(s.GetLastWriteTime().Value); });
            timestampSignatures = new List<SignedContainer>(timestampFiles.Count);

            foreach (ArchiveItem ctFile in timestampFiles)
            {
                SignedContainer signatureInformation = new SignedContainer(ctFile.GetFileName(), ctFile.ReadAllContent());
                // As with signatures, one time stamp that fails verification makes the whole
                // package invalid.
                if (!signatureInformation.IsValid()) { throw new Exception(StringResources.GetString(1964081997)); }
                timestampSignatures.Add(signatureInformation);
            }
        }
		
		/// <summary>
		/// Zda hodnota podpisu některého časového razítka obsahuje název souboru signatury se zadaným indexem.
		/// </summary>
		/// <param name="index"></param>
		private bool IsSignatureTimestamped(long index)
        {
            foreach (SignedContainer sgi in timestampSignatures)
            {
                // Decodes each time stamp's signature value as UTF-8, turns slashes into
                // backslashes and searches it for the signature file's stored name as a substring.
                // A name contained in a longer name therefore also counts as a match.
                if (new System.Text.UTF8Encoding().GetString(sgi.GetSignatureValue()).Replace('/', '\\').Contains(signatureFiles[(int)index].GetFileName())) { return true; }
            }

            return false;
        }
    }
}
