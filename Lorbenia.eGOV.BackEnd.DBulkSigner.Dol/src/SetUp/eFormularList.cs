/*
 * Builds a list of form summaries from a folder. LoadFileInfo deserializes each matching file as
 * eFormMetada and appends an eFormularItem to the list that Zoznam_eFormular returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    public class eFormularList
    {
        private string _wildcard;
        private string _inputPatheFormMetada;
        private List<eFormularItem> _zoznam;

        /// <summary>
        /// The default pattern *.* matches every file in the folder, and the list stays empty until
        /// LoadFileInfo runs.
        /// </summary>
        public eFormularList(string inputPatheFormMetada, string wildcard = "*.*")
        {
            _wildcard = wildcard;
            _inputPatheFormMetada = inputPatheFormMetada;
            _zoznam = new List<eFormularItem>();
        }

        /// <summary>
        /// Each call appends, so calling it twice lists every file twice. A file that cannot be
        /// opened or deserialized is skipped by the empty catch and leaves no row. A missing folder
        /// throws out of this method, because the enumeration sits outside the try.
        /// </summary>
        public void LoadFileInfo()
        {
            var _allMetadaFiles = Directory.EnumerateFiles(_inputPatheFormMetada, _wildcard);

            foreach (var xmlfile in _allMetadaFiles)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(eFormMetada));
                    using (StreamReader reader = new StreamReader(xmlfile))
                    {
                        var item = (eFormMetada)serializer.Deserialize(reader);
                        _zoznam.Add(new eFormularItem()
                        {
                            Subor = Path.GetFileName(xmlfile),
                            Popis = item.PopisFormulara,
                            PlatnyOd = item.PlatnyOd == null ? (DateTime?)null : item.PlatnyOd.Value.Date,
                            MepUPVS = item.Mep ? "Áno" : "Nie",
                        });
                        reader.Close();
                    }
                }
                catch (Exception) { }
            }
        }

        public List<eFormularItem> Zoznam_eFormular { get => _zoznam; }
    }
}
