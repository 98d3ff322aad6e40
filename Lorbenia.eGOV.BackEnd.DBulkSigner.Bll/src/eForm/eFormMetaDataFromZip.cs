using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm
{
    /// <summary>
    /// Karta formulára z balíčka formulára (zip): XSD, ktorého targetNamespace je URI formulára, a
    /// XSLT (prednostne pre HTML). Kartu uloží eFormMetaDataFromModel.
    /// </summary>
    public class eFormMetaDataFromZip : IMetaDataProcess
    {
        private readonly string zipPath;
        private readonly string formsFolder;

        public eFormMetaDataFromZip(string zipPath, string formsFolder)
        {
            this.zipPath = zipPath;
            this.formsFolder = formsFolder;
        }

        /// <summary>
        /// Spracovanie bez otázky na prepísanie: existujúca karta sa prepíše.
        /// </summary>
        public bool Process(out List<string> errors)
        {
            // 0 matches none of the answer constants, and with a null callback the answer is never
            // read.
            int overWriteAnswer = 0;
            return Proccess(null, out errors, ref overWriteAnswer);
        }

        public bool Proccess(Func<string, int> confirmRewrite, out List<string> errors, ref int overWriteAnswer)
        {
            errors = new List<string>();
            eFormMetada model;
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                {
                    // Only the first ".xsd" in archive order is used, and names are matched
                    // without regard to case.
                    ZipArchiveEntry xsd = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".xsd", StringComparison.OrdinalIgnoreCase));
                    // A name containing "html" sorts first because true orders above false. The
                    // sort is stable, so ties keep archive order. With no XSLT the result is null.
                    ZipArchiveEntry xslt = zip.Entries.Where(e => e.Name.EndsWith(".xsl", StringComparison.OrdinalIgnoreCase) || e.Name.EndsWith(".xslt", StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(e => e.Name.IndexOf("html", StringComparison.OrdinalIgnoreCase) >= 0).FirstOrDefault();
                    if (xsd == null)
                    {
                        errors.Add(string.Format("Balíček {0} neobsahuje XSD formulára.", Path.GetFileName(zipPath)));
                        return false;
                    }
                    byte[] xsdData = Read(xsd);
                    // A schema without targetNamespace gives a null uri. Malformed XML throws, and
                    // the catch below reports it.
                    string uri = (string)XDocument.Load(new MemoryStream(xsdData)).Root.Attribute("targetNamespace");
                    // The result is ignored here. An unusable URI leaves name null, and
                    // eFormMetaDataFromModel then reports the bad identifier.
                    FileNameFromUri.ExtractFormName(uri, out string name, out _);
                    // The language is always sk, so the file always ends "_sk.cep". Without an
                    // XSLT the card is TXT and both XSLT fields stay null.
                    model = new eFormMetada
                    {
                        Identifier = uri,
                        PopisFormulara = name,
                        XSD = Convert.ToBase64String(xsdData),
                        UriXSD = uri + "/form.xsd",
                        XSLT = xslt == null ? null : Convert.ToBase64String(Read(xslt)),
                        UriXSL = xslt == null ? null : uri + "/form.xslt",
                        TypTransformacie = xslt == null ? TransformType.TXT : TransformType.HTML,
                        Jazyk = Language.sk
                    };
                }
            }
            catch (Exception e)
            {
                errors.Add(e.Message);
                return false;
            }
            // This is outside the try, so the errors list from the model step replaces this one.
            // That step catches its own exceptions.
            return new eFormMetaDataFromModel(model, formsFolder).Proccess(confirmRewrite, out errors, ref overWriteAnswer);
        }

        private static byte[] Read(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            using (var data = new MemoryStream())
            {
                stream.CopyTo(data);
                return data.ToArray();
            }
        }
    }
}
