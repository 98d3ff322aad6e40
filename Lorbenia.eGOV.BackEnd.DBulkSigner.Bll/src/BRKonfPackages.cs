/*
 * Imports signature configuration packages from zip archives into a per-user folder and keeps a
 * JSON index of them. An import reads the target namespace from config/signature-raw.xml and stops
 * if that namespace is already indexed. Otherwise it derives identifier, version and title from
 * that namespace and the form's form.xml, extracts the signature file plus .js and .xsl entries
 * into Identifier\Version, and rewrites the index. KonfigParamList is read from the index file on
 * first access and then cached, and ExistKonfParameters checks .xsd files against that same cache.
 */
using DBulkSigner.Dol;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    public class BRKonfPackages
    {
        private static BRKonfPackages _Instance;

        /// <summary>
        /// The environment variable is expanded here, so every path below is built under the
        /// user's local app data.
        /// </summary>
        private string PathUserProfile = Environment.ExpandEnvironmentVariables(@"%LOCALAPPDATA%\binkfz\XADES20\KonfParams");
        private string _KonfigParamsFileName = "KonfParams.json";

        /// <summary>
        /// Working object that imports write their fields into; it is created once on first access
        /// through KonfigParam and then reused across imports unless the setter or the AddParameter
        /// call replaces it.
        /// </summary>
        private KonfigParam _KonfigParam;
        private List<KonfigParam> _KonfigParamList;

        public BRKonfPackages() { }

        public static BRKonfPackages Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new BRKonfPackages();
                }
                return _Instance;
            }
        }

        public KonfigParam KonfigParam
        {
            get
            {
                if (_KonfigParam == null)
                {
                    _KonfigParam = new KonfigParam();
                }
                return _KonfigParam;
            }
            set
            {
                if (value != _KonfigParam)
                {
                    _KonfigParam = value;
                }
            }
        }

        public List<KonfigParam> KonfigParamList
        {
            get
            {
                // The list is loaded only once per instance, so later changes to the index file
                // are not seen. A missing file yields an empty list, which the next completed
                // import saves.
                if(_KonfigParamList == null)
                {
                    if (File.Exists(Path.Combine(PathUserProfile, _KonfigParamsFileName)))
                    {
                        _KonfigParamList = Tools.Deserialize<List<KonfigParam>>(File.ReadAllText(Path.Combine(PathUserProfile, _KonfigParamsFileName)));
                    }
                    else
                    {
                        _KonfigParamList = new List<KonfigParam>();
                    }
                }
                return _KonfigParamList;
            }
            set
            {
                if (value != _KonfigParamList)
                {
                    _KonfigParamList = value;
                }
            }
        }

        public void UnzipAndSetParametersPackages(string FolderZipPath)
        {
            // Only .zip files directly in the folder are imported, one after another. An exception
            // from one package stops the loop, while packages already processed stay extracted and
            // indexed.
            var fileEntries = Directory.GetFiles(FolderZipPath, "*.zip");
            foreach (var fileName in fileEntries)
            {
                UnzipAndSetParametersPackage(fileName);
            }
        }

        public void UnzipAndSetParametersPackage(string zipPath)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                if (archive.GetEntry($"config/signature-raw.xml") == null || archive.GetEntry($"{FormManager.FORMNAME}/form.xml") == null)
                {
                    throw new Exception("Konfiguračný balíček neobsahuje požadované súbory, prosím skontrolujte ho");
                }

                using (var configFile = new StreamReader(archive.GetEntry($"config/signature-raw.xml").Open()))
                {
                    var configFileXML = new XmlDocument();
                    configFileXML.LoadXml(configFile.ReadToEnd());

                    KonfigParam.SchemaNamespace = configFileXML.DocumentElement.GetAttribute("targetNamespace");
                    // An already indexed namespace ends the import here, before extraction and
                    // before the index is saved. KonfigParam then holds the new SchemaNamespace
                    // while its other fields keep their previous values.
                    if (KonfigParamList.Exists(x => x.SchemaNamespace == KonfigParam.SchemaNamespace))
                    {
                        return;
                    }
                    KonfigParam.Identifier = KonfigParam.SchemaNamespace.Replace("http://", string.Empty).Split('/')[0];
                }
                using (var formFile = new StreamReader(archive.GetEntry($"{FormManager.FORMNAME}/form.xml").Open()))
                {
                    var formXML = new XmlDocument();
                    formXML.LoadXml(formFile.ReadToEnd());
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(formXML.NameTable);
                    nsmgr.AddNamespace("n", "http://ekr.gov.sk/commons/form");
                    nsmgr.AddNamespace("def", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
                    nsmgr.AddNamespace("h", "http://www.w3.org/1999/xhtml");

                    // SelectSingleNode returns null when the path does not match, so a form.xml
                    // lacking either element makes InnerText throw before any file is extracted.
                    KonfigParam.Version = formXML.SelectSingleNode("//n:Forms/n:Form/def:VersionID", nsmgr).InnerText;
                    // The h prefix maps to the XHTML namespace in nsmgr.
                    KonfigParam.Title = formXML.SelectSingleNode("//h:title", nsmgr).InnerText;
                }

                KonfigParam.DirectoryPath = Path.Combine(PathUserProfile, KonfigParam.Identifier, KonfigParam.Version);
                // Identifier and Version come from package content. A value such as .. would make
                // Path.Combine resolve outside PathUserProfile, and this check rejects that before
                // any directory is created.
                if (!IsInsideFolder(PathUserProfile, KonfigParam.DirectoryPath))
                {
                    throw new Exception("Konfiguračný balíček obsahuje neplatný identifikátor alebo verziu, prosím skontrolujte ho");
                }
                if (!Directory.Exists(KonfigParam.DirectoryPath))
                {
                    Directory.CreateDirectory(KonfigParam.DirectoryPath);
                }
                archive.GetEntry($"config/signature-raw.xml").ExtractToFile(Path.Combine(KonfigParam.DirectoryPath, archive.GetEntry($"config/signature-raw.xml").Name), true);

                // Only each entry's file name is used, so entries from different archive folders
                // land flat in DirectoryPath, and a later entry with the same name overwrites an
                // earlier one.
                foreach (var file in archive.Entries)
                {
                    if (file.Name.Contains(".js"))
                    {
                        file.ExtractToFile(Path.Combine(KonfigParam.DirectoryPath, file.Name), true);
                    }
                    else if (file.Name.Contains(".xsl"))
                    {
                        file.ExtractToFile(Path.Combine(KonfigParam.DirectoryPath, file.Name), true);
                    }
                }
            }

            // This runs after the archive is closed, and ref lets the call replace the object held
            // in _KonfigParam. The CreateDirectory call above has already created PathUserProfile,
            // so the index file has its folder.
            Tools.AddParameter(KonfigParamList, ref _KonfigParam);
            File.WriteAllText(Path.Combine(PathUserProfile, _KonfigParamsFileName), Tools.Serialize(KonfigParamList));
        }

        private static bool IsInsideFolder(string basePath, string path)
        {
            // The separator is appended so that a sibling such as KonfParamsOld, which shares the
            // text prefix, is not accepted. A path equal to the base folder itself, as when
            // Identifier and Version are both empty, also fails.
            var baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Collects the identifier, derived as during import, of each .xsd file whose
        /// targetNamespace is not indexed, and returns false if there is any. The list can hold
        /// duplicates when several schemas share a host, and a folder without .xsd files returns
        /// true.
        /// </summary>
        public bool ExistKonfParameters(string FolderZipPath, out List<string> MissingKonfigurations)
        {
            try
            {
                MissingKonfigurations = new List<string>();
                var fileEntries = Directory.GetFiles(FolderZipPath, "*.xsd");
                foreach (var fileName in fileEntries)
                {
                    var xmlXSD = new XmlDocument();
                    xmlXSD.Load(fileName);
                    if (!KonfigParamList.Exists(x => x.SchemaNamespace == xmlXSD.DocumentElement.GetAttribute("targetNamespace")))
                    {
                        var Identifier = xmlXSD.DocumentElement.GetAttribute("targetNamespace").Replace("http://", string.Empty).Split('/')[0];
                        MissingKonfigurations.Add(Identifier);
                    }
                }
                if (MissingKonfigurations.Count > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
