/*
 * Pairs an integer document type with a data string; the type starts at -1 instead of 0, so an
 * unset type can be told apart from 0.
 */
using System;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class DocumentInfo
    {
        private int documentType = -1;
        public int DocumentType
        {
            get { return documentType; }
            internal set { documentType = value; }
        }

        private String data = "";
        public String Data
        {
            get { return data; }
            internal set { data = value; }
        }
    }
}
