/*
 * One provider entry: a display text, a value string, and visible and selected flags. Each
 * property passes straight through to its backing field, so XmlSerializer reads and writes all
 * four as child elements, and a missing element leaves null or false.
 */
using System;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TSAProviderConfigTSAProvider
    {
        public TSAProviderConfigTSAProvider()
        { }

        private string textField;

        private string valueField;

        private bool visibleField;

        private bool selectedField;

        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visibleField;
            }
            set
            {
                this.visibleField = value;
            }
        }

        /// <summary>
        /// Nothing in this class limits how many entries are Selected at once.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }
    }
}
