/*
 * Groups the configuration sections into one object. The empty public constructor lets
 * XmlSerializer create it, and any section missing from the input stays null.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class ConfigurationDBulkSigner
    {
        public ConfigurationDBulkSigner()
        { }
 
        public ParameterePodpisuModel ParameterePodpisu { get; set; }

        public VseobecneNastaveniaModel VseobecneNastavenia { get; set; }

        public CasovaPecatkaServerModel CasovaPecatkaServer { get; set; }

        public ProxyModel Proxy { get; set; }

        public StartPageModel StartPage { get; set; }

        public SystemSettings SystemSettings { get; set; }

        public object StartPageStart { get; set; }

        public VisualisationSettingsModel Visualization { get; set; }
    }
}
