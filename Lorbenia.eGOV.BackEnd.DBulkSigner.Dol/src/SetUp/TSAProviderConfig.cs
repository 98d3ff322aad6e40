/*
 * Wraps the provider array. Each array entry is read and written as a TSAProvider element inside a
 * TSAProviders wrapper element, and the array stays null until set.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TSAProviderConfig
    {
        public TSAProviderConfig()
        { }

        private TSAProviderConfigTSAProvider[] tSAProvidersField;

        [XmlArrayItem("TSAProvider", IsNullable = false)]
        public TSAProviderConfigTSAProvider[] TSAProviders
        {
            get
            {
                return this.tSAProvidersField;
            }
            set
            {
                this.tSAProvidersField = value;
            }
        }
    }
}
