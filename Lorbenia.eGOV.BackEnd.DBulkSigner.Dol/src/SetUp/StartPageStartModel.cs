/*
 * Another copy of the ProxyModel member set, with unchecked pass-through properties.
 * ConfigurationDBulkSigner declares StartPageStart as object rather than this type, so the
 * compiler does not check what is assigned there.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class StartPageStartModel
    {
        private string adresaProxy;
        private string menoPouzivatela;
        private string hesloPouzivatela;
        private string domena;

        public StartPageStartModel()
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
