/*
 * Has the same four members as ProxyModel, with the same names and pass-through behaviour.
 * ConfigurationDBulkSigner keeps it in StartPage, apart from Proxy, so setting one never changes
 * the other, and each has its own XML section.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class StartPageModel
    {
        private string adresaProxy;
        private string menoPouzivatela;
        private string hesloPouzivatela;
        private string domena;

        public StartPageModel()
        { }

        public string AdresaProxy
        {
            get => adresaProxy;
            set { adresaProxy = value; }
        }
        public string MenoPouzivatela
        {
            get => menoPouzivatela;
            set { menoPouzivatela = value; }
        }
        public string HesloPouzivatela
        {
            get => hesloPouzivatela;
            set
            {
                hesloPouzivatela = value;
            }
        }
        public string Domena
        {
            get => domena;
            set { domena = value; }
        }
    }
}
