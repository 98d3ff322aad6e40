// Stand-in for pdftron.SDF.Obj of the pdftron PDF SDK (not served): a PDF object (dictionary,
// array, string, ...), here a view of a PDFsharp PdfItem.
using System;
using System.Globalization;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using pdftron.Common;

namespace pdftron.SDF
{
    public class Obj
    {
        private readonly PdfItem item;

        internal Obj(PdfItem item)
        {
            this.item = PdfUtil.Deref(item);
        }

        internal PdfItem Item
        {
            get { return item; }
        }

        internal PdfDictionary Dict
        {
            get
            {
                PdfDictionary d = item as PdfDictionary;
                if (d == null)
                {
                    throw new PDFNetException("The object is not a dictionary.");
                }
                return d;
            }
        }

        public bool IsDict()
        {
            return item is PdfDictionary;
        }

        public bool IsArray()
        {
            return item is PdfArray;
        }

        public bool IsString()
        {
            return item is PdfString || item is PdfStringObject;
        }

        public bool IsName()
        {
            return item is PdfName;
        }

        /// <summary>The value under the key (references followed), or null.</summary>
        public Obj FindObj(string key)
        {
            PdfDictionary d = item as PdfDictionary;
            if (d == null)
            {
                return null;
            }
            PdfItem v = d.Elements[PdfUtil.Key(key)];
            if (v == null || PdfUtil.Deref(v) == null || PdfUtil.Deref(v) is PdfNull)
            {
                return null;
            }
            return new Obj(v);
        }

        /// <summary>
        /// Gives the value itself, or null, in this stub, unlike PDFNet, where Get returns a
        /// DictIterator.
        /// </summary>
        public Obj Get(string key)
        {
            return FindObj(key);
        }

        public Obj PutName(string key, string name)
        {
            PdfName n = new PdfName("/" + name);
            Dict.Elements[PdfUtil.Key(key)] = n;
            return new Obj(n);
        }

        public Obj PutString(string key, string value)
        {
            PdfString s = PdfUtil.MakeString(value);
            Dict.Elements[PdfUtil.Key(key)] = s;
            return new Obj(s);
        }

        public Obj PutNumber(string key, double value)
        {
            PdfItem n = PdfUtil.MakeNumber(value);
            Dict.Elements[PdfUtil.Key(key)] = n;
            return new Obj(n);
        }

        public Obj PutBool(string key, bool value)
        {
            PdfBoolean b = new PdfBoolean(value);
            Dict.Elements[PdfUtil.Key(key)] = b;
            return new Obj(b);
        }

        public Obj PutRect(string key, double x1, double y1, double x2, double y2)
        {
            PdfArray a = PdfUtil.MakeRect(null, x1, y1, x2, y2);
            Dict.Elements[PdfUtil.Key(key)] = a;
            return new Obj(a);
        }

        public bool Erase(string key)
        {
            PdfDictionary d = item as PdfDictionary;
            return d != null && d.Elements.Remove(PdfUtil.Key(key));
        }

        /// <summary>A string object as text (PDFDocEncoding or UTF-16 with byte order mark).</summary>
        public string GetAsPDFText()
        {
            if (item is PdfString)
            {
                return PdfUtil.Text((PdfString)item);
            }
            if (item is PdfStringObject)
            {
                return ((PdfStringObject)item).Value;
            }
            if (item is PdfName)
            {
                return ((PdfName)item).Value.TrimStart('/');
            }
            throw new PDFNetException("The object is not a string.");
        }

        public string GetName()
        {
            PdfName n = item as PdfName;
            if (n == null)
            {
                throw new PDFNetException("The object is not a name.");
            }
            return n.Value.Substring(1);
        }

        public double GetNumber()
        {
            return PdfUtil.Number(item);
        }

        public int Size()
        {
            if (item is PdfArray)
            {
                return ((PdfArray)item).Elements.Count;
            }
            if (item is PdfDictionary)
            {
                return ((PdfDictionary)item).Elements.Count;
            }
            return 0;
        }

        public Obj GetAt(int index)
        {
            PdfArray a = item as PdfArray;
            if (a == null || index < 0 || index >= a.Elements.Count)
            {
                return null;
            }
            return new Obj(a.Elements[index]);
        }

        /// <summary>Object number of an indirect object, 0 for a direct one.</summary>
        public int GetObjNum()
        {
            PdfObject o = item as PdfObject;
            return o != null && o.IsIndirect ? o.Internals.ObjectNumber : 0;
        }

        public override string ToString()
        {
            return Convert.ToString(item, CultureInfo.InvariantCulture);
        }
    }
}
