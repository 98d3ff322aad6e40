/*
 * Saves the given TSA policy list as XML with XmlSerializer into the local configuration folder.
 * The target path is localConfigPath joined by plain string concatenation with the
 * TsaPoliciesXmlFile name.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Resources;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class TsaPoliciesProvider
    {
        protected TSAPolicies tsaXml;

        public TsaPoliciesProvider(TSAPolicies tsaXml)
        {
            this.tsaXml = tsaXml;
        }

        public void SaveTsaPolicies()
        {
            try
            {
                XmlSerializer writer = new XmlSerializer(typeof(TSAPolicies));
                // File.Create overwrites an existing file, and the using block closes the stream
                // even if serialization fails; failures propagate to the caller.
                using (FileStream file = File.Create(ConfigurationDBulkSignerProvider.localConfigPath + AppConstants.TsaPoliciesXmlFile))
                {
                    writer.Serialize(file, tsaXml);
                    file.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
