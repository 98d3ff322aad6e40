/*
 * One row of the form list built by eFormularList: a file name, a description, a validity date,
 * and mep text. The properties only store values; LoadFileInfo strips the time and turns the flag
 * into Áno or Nie.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    public class eFormularItem
    {
        private string subor;
        private string popis;
        private DateTime? platnyOd;
        private string mepUPVS;

        public eFormularItem()
        { }

        public string Subor
        {
            get => subor;
            set { subor = value; }
        }

        public string Popis
        {
            get => popis;
            set { popis = value; }
        }

        public DateTime? PlatnyOd
        {
            get => platnyOd;
            set { platnyOd = value; }
        }

        public string MepUPVS
        {
            get => mepUPVS;
            set { mepUPVS = value; }
        }
    }
}
