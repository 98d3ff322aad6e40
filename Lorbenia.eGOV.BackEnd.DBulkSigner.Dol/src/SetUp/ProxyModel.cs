/*
 * Holds a proxy address, user name, password and domain, each a read-write property over its own
 * backing field with no checks, so null or empty values pass through unchanged. XmlSerializer
 * needs the public parameterless constructor to create it.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class ProxyModel
    {
        private string adresaProxy;
        private string menoPouzivatela;
        private string hesloPouzivatela;
        private string domena;

        public ProxyModel()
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
