using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm
{
    /// <summary>
    /// Uloží kartu formulára (eFormMetada) ako súbor "{názov}_V{verzia}_{jazyk}.cep" do priečinka
    /// formulárov; podľa názvu a verzie z URI formulára ju hľadá podpisovanie.
    /// </summary>
    public class eFormMetaDataFromModel : IMetaDataProcess
    {
        /// <summary>
        /// Odpovede na otázku o prepísaní existujúcej karty: prepísať, prepísať všetky, ponechať.
        /// </summary>
        public const int Overwrite = 1, OverwriteAll = 2, Keep = 3;

        private readonly eFormMetada model;
        private readonly string formsFolder;

        public eFormMetaDataFromModel(eFormMetada model, string formsFolder)
        {
            this.model = model;
            this.formsFolder = formsFolder;
        }

        /// <summary>
        /// overWriteAnswer is carried across calls, so once it is OverwriteAll no more questions
        /// are asked. A null confirmRewrite overwrites without asking. Keep returns true without
        /// writing anything. Exceptions go into errors and return false.
        /// </summary>
        public bool Proccess(Func<string, int> confirmRewrite, out List<string> errors, ref int overWriteAnswer)
        {
            errors = new List<string>();
            try
            {
                if (!FileNameFromUri.ExtractFormName(model.Identifier, out string name, out string version))
                {
                    errors.Add(string.Format("Identifikátor formulára '{0}' nie je URI tvaru .../názov/verzia.", model.Identifier));
                    return false;
                }
                // This changes the model in place. The file name always uses the version from the
                // URI, even when Verzia was already set to something else.
                if (string.IsNullOrEmpty(model.Verzia))
                {
                    model.Verzia = version;
                }
                // For example, Ziadost, 1.2 and sk give "Ziadost_V1.2_sk.cep" in formsFolder.
                string path = Path.Combine(formsFolder, string.Format("{0}_V{1}_{2}.cep", name, version, model.Jazyk));
                if (File.Exists(path) && confirmRewrite != null)
                {
                    if (overWriteAnswer != OverwriteAll)
                    {
                        // Any answer except Keep, including values that match none of the
                        // constants, lets the file be rewritten.
                        overWriteAnswer = confirmRewrite(path);
                    }
                    if (overWriteAnswer == Keep)
                    {
                        return true;
                    }
                }
                // The folder is created first because File.Create fails when it is missing.
                // File.Create truncates an existing card.
                Directory.CreateDirectory(formsFolder);
                using (var stream = File.Create(path))
                {
                    new XmlSerializer(typeof(eFormMetada)).Serialize(stream, model);
                }
                return true;
            }
            catch (Exception e)
            {
                errors.Add(e.Message);
                return false;
            }
        }
    }
}
