using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Kontajner ZIP-F: a zip holding a MIME document, the CAdES signatures over it and the data
    /// that validates them. Entries are sorted by name: the ".eml" or ".mime" entry is the MIME
    /// document; ".p7s" entries are signatures, integrity signatures when the name contains
    /// "integrity"; ".pol" entries are signature policies; ".cer", ".crt" and ".der" certificates;
    /// ".crl" revocation lists; ".ocsp" and ".ors" OCSP responses; anything else an attached file.
    /// </summary>
    internal class ZipBeldebexF
    {
        private bool initialized;
        private byte[] mime;
        private readonly List<CAdESParser> signatures = new List<CAdESParser>();
        private readonly List<CAdESParser> integritySignatures = new List<CAdESParser>();
        private readonly List<byte[]> policies = new List<byte[]>();
        private readonly List<byte[]> certificates = new List<byte[]>();
        private readonly List<byte[]> crls = new List<byte[]>();
        private readonly List<byte[]> ocsprs = new List<byte[]>();
        private readonly List<FileEntry> otherFiles = new List<FileEntry>();

        /// <param name="data">the container</param>
        /// <param name="fileName">its file name, if known</param>
        public ZipBeldebexF(byte[] data, string fileName)
        {
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.FullName.EndsWith("/"))
                        {
                            continue;
                        }
                        byte[] content;
                        using (Stream s = entry.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            content = ms.ToArray();
                        }
                        string name = entry.Name.ToLower();
                        switch (Path.GetExtension(name))
                        {
                            case ".eml":
                            case ".mime":
                                mime = content;
                                CreationDate = entry.LastWriteTime.UtcDateTime;
                                break;
                            case ".p7s":
                                (name.Contains("integrity") ? integritySignatures : signatures).Add(new CAdESParser(content));
                                break;
                            case ".pol":
                                policies.Add(content);
                                break;
                            case ".cer":
                            case ".crt":
                            case ".der":
                                certificates.Add(content);
                                break;
                            case ".crl":
                                crls.Add(content);
                                break;
                            case ".ocsp":
                            case ".ors":
                                ocsprs.Add(content);
                                break;
                            default:
                                otherFiles.Add(new FileEntry(entry.FullName, content));
                                break;
                        }
                    }
                }
                initialized = true;
            }
            catch (Exception)
            {
                initialized = false;
            }
        }

        public bool IsInitialized()
        {
            return initialized;
        }

        /// <summary>
        /// Cas vytvorenia MIME dokumentu (UTC), ak je znamy.
        /// </summary>
        public DateTime? CreationDate { get; private set; }

        /// <summary>
        /// The MIME document, or null.
        /// </summary>
        public byte[] GetMime()
        {
            return mime;
        }

        public List<CAdESParser> Signatures
        {
            get { return signatures; }
        }

        public List<CAdESParser> IntegritySignatures
        {
            get { return integritySignatures; }
        }

        public List<byte[]> GetZipBeldebexSignaturePolicies()
        {
            return policies;
        }

        public List<byte[]> GetZipBeldebexCertificates()
        {
            return certificates;
        }

        public List<byte[]> GetZipBeldebexCrls()
        {
            return crls;
        }

        public List<byte[]> GetZipBeldebexOcsprs()
        {
            return ocsprs;
        }

        public List<FileEntry> GetZipBeldebexOtherFiles()
        {
            return otherFiles;
        }
    }

    /// <summary>
    /// Subor kontajnera: its path in the container and its content.
    /// </summary>
    internal class FileEntry
    {
        public FileEntry(string fileName, byte[] data)
        {
            FileName = fileName;
            Data = data;
        }

        public string FileName { get; }

        public byte[] Data { get; }
    }
}
