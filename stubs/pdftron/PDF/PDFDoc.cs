// Stand-in for pdftron.PDF.PDFDoc of the pdftron PDF SDK (not served): a PDF document opened
// from bytes or a file. PDFsharp reads and holds the objects; Save writes an incremental update
// (the original bytes unchanged, the changed and new objects appended) and, when a signature field
// is to be signed, reserves /ByteRange and /Contents, hands the covered bytes to the caller's
// SignatureHandler and embeds the signature it returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using pdftron.Common;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class PDFDoc : IDisposable
    {
        public enum SignaturesVerificationStatus
        {
            e_unsigned,
            e_failure,
            e_untrusted,
            e_unsupported,
            e_verified
        }

        private byte[] original;
        private PdfDocument doc;
        private Dictionary<int, string> snapshot = new Dictionary<int, string>();
        private readonly List<SignatureHandlerId> handlers = new List<SignatureHandlerId>();
        private readonly Dictionary<PdfDictionary, DigitalSignatureField.DocumentPermissions> permissions =
            new Dictionary<PdfDictionary, DigitalSignatureField.DocumentPermissions>();

        public PDFDoc()
        {
            doc = new PdfDocument();
            original = null;
        }

        public PDFDoc(byte[] buf, int buf_size)
        {
            original = new byte[buf_size];
            Buffer.BlockCopy(buf, 0, original, 0, buf_size);
            open(null);
        }

        public PDFDoc(string filepath)
            : this(File.ReadAllBytes(filepath), (int)new FileInfo(filepath).Length)
        {
            fileName = filepath;
        }

        private string fileName = string.Empty;
        private readonly object readLock = new object();

        /// <summary>The path the document was opened from; empty for a document from memory.</summary>
        public string GetFileName()
        {
            return fileName;
        }

        /// <summary>Takes the document's lock for reading (held by one thread at a time here).</summary>
        public void LockRead()
        {
            System.Threading.Monitor.Enter(readLock);
        }

        public void UnlockRead()
        {
            System.Threading.Monitor.Exit(readLock);
        }

        private bool open(string password)
        {
            try
            {
                // Import mode keeps the object numbers of the file (Modify renumbers them), which an
                // incremental update has to use.
                doc = password == null
                    ? PdfReader.Open(new MemoryStream(original), PdfDocumentOpenMode.Import)
                    : PdfReader.Open(new MemoryStream(original), password, PdfDocumentOpenMode.Import);
            }
            catch (Exception e)
            {
                if (PdfTail.Parse(original).Encrypted)
                {
                    // A file protected by an owner password only opens with the empty user password.
                    if (password == null)
                    {
                        return open(string.Empty);
                    }
                    // Opening an encrypted file without its password fails here; the caller is to
                    // call InitStdSecurityHandler with the password.
                    doc = null;
                    return false;
                }
                throw new PDFNetException("Cannot open the PDF document: " + e.Message, e);
            }

            takeSnapshot();
            return true;
        }

        /// <summary>Records each object as it is now, so Save writes only what changed since.</summary>
        private void takeSnapshot()
        {
            // PDFsharp turns page dictionaries into page objects when they are first read.
            for (int i = 0; i < doc.PageCount; i++)
            {
                PdfPage p = doc.Pages[i];
            }
            snapshot = new Dictionary<int, string>();
            foreach (PdfObject o in doc.Internals.GetAllObjects())
            {
                if (IsWritable(o))
                {
                    snapshot[o.Internals.ObjectNumber] = hash(serialize(o));
                }
            }
        }

        internal PdfDocument Doc
        {
            get
            {
                if (doc == null)
                {
                    throw new PDFNetException("The document is encrypted: InitStdSecurityHandler with its password first.");
                }
                return doc;
            }
        }

        internal byte[] Original
        {
            get { return original; }
        }

        /// <summary>Object and cross-reference streams of the file are never rewritten.</summary>
        internal static bool IsWritable(PdfObject o)
        {
            return !(o is PdfObjectStream) && o.GetType().Name != "PdfCrossReferenceStream";
        }

        internal byte[] serialize(PdfObject o)
        {
            MemoryStream ms = new MemoryStream();
            doc.Internals.WriteObject(ms, o);
            return ms.ToArray();
        }

        private static string hash(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(data));
            }
        }

        internal bool IsUnchanged(PdfObject o, byte[] serialized)
        {
            string h;
            return snapshot.TryGetValue(o.Internals.ObjectNumber, out h) && h == hash(serialized);
        }

        public bool InitStdSecurityHandler(string password)
        {
            if (doc != null)
            {
                return true;
            }
            return open(password ?? string.Empty);
        }

        public bool InitSecurityHandler()
        {
            return doc != null || open(string.Empty);
        }

        public bool IsEncrypted()
        {
            return original != null && PdfTail.Parse(original).Encrypted;
        }

        public SDFDoc GetSDFDoc()
        {
            string header = string.Empty;
            if (original != null)
            {
                int len = 0;
                while (len < original.Length && len < 1024 && original[len] != '\n' && original[len] != '\r')
                {
                    len++;
                }
                header = PdfUtil.Latin1.GetString(original, 0, len).TrimEnd();
            }
            else
            {
                header = "%PDF-" + (Doc.Version / 10) + "." + (Doc.Version % 10);
            }
            return new SDFDoc(header);
        }

        public int GetPageCount()
        {
            return Doc.PageCount;
        }

        /// <summary>The page with the given number, counted from 1.</summary>
        public Page GetPage(int page_number)
        {
            if (page_number < 1 || page_number > Doc.PageCount)
            {
                return null;
            }
            return new Page(this, Doc.Pages[page_number - 1]);
        }

        internal PdfDictionary AcroForm(bool create)
        {
            PdfDictionary catalog = Doc.Internals.Catalog;
            PdfDictionary acro = PdfUtil.GetDict(catalog, "AcroForm");
            if (acro == null && create)
            {
                acro = new PdfDictionary(Doc);
                acro.Elements["/Fields"] = new PdfArray(Doc);
                Doc.Internals.AddObject(acro);
                PdfUtil.SetRef(catalog, "AcroForm", acro);
            }
            return acro;
        }

        /// <summary>The terminal signature fields of the form, in form order.</summary>
        internal List<PdfDictionary> SignatureFields()
        {
            List<PdfDictionary> result = new List<PdfDictionary>();
            PdfArray fields = PdfUtil.GetArray(AcroForm(false), "Fields");
            if (fields != null)
            {
                collectFields(fields, null, result, 0);
            }
            return result;
        }

        private static void collectFields(PdfArray fields, string inheritedType, List<PdfDictionary> result, int depth)
        {
            if (depth > 32)
            {
                return;
            }
            foreach (PdfItem item in fields.Elements)
            {
                PdfDictionary field = PdfUtil.Deref(item) as PdfDictionary;
                if (field == null)
                {
                    continue;
                }
                string type = PdfUtil.GetName(field, "FT") ?? inheritedType;
                PdfArray kids = PdfUtil.GetArray(field, "Kids");
                bool hasFieldKids = false;
                if (kids != null)
                {
                    foreach (PdfItem k in kids.Elements)
                    {
                        PdfDictionary kid = PdfUtil.Deref(k) as PdfDictionary;
                        if (kid != null && kid.Elements["/T"] != null)
                        {
                            hasFieldKids = true;
                        }
                    }
                }
                if (hasFieldKids)
                {
                    collectFields(kids, type, result, depth + 1);
                }
                else if (type == "/Sig")
                {
                    result.Add(field);
                }
            }
        }

        /// <summary>True when the document has at least one signature field.</summary>
        public bool HasSignatures()
        {
            return SignatureFields().Count > 0;
        }

        public DigitalSignatureFieldIterator GetDigitalSignatureFieldIterator()
        {
            List<DigitalSignatureField> list = new List<DigitalSignatureField>();
            foreach (PdfDictionary f in SignatureFields())
            {
                list.Add(new DigitalSignatureField(this, f));
            }
            return new DigitalSignatureFieldIterator(list);
        }

        /// <summary>Adds a new, unsigned signature field with the given name to the form.</summary>
        public DigitalSignatureField CreateDigitalSignatureField(string in_sig_field_name)
        {
            foreach (PdfDictionary f in SignatureFields())
            {
                PdfString t = PdfUtil.Deref(f.Elements["/T"]) as PdfString;
                if (t != null && PdfUtil.Text(t) == in_sig_field_name)
                {
                    throw new PDFNetException("A field named '" + in_sig_field_name + "' already exists.");
                }
            }
            PdfDictionary acro = AcroForm(true);
            PdfArray fields = PdfUtil.GetArray(acro, "Fields");
            if (fields == null)
            {
                fields = new PdfArray(Doc);
                acro.Elements["/Fields"] = fields;
            }
            PdfDictionary field = new PdfDictionary(Doc);
            field.Elements["/FT"] = new PdfName("/Sig");
            field.Elements["/T"] = PdfUtil.MakeString(in_sig_field_name);
            Doc.Internals.AddObject(field);
            fields.Elements.Add(field.Reference);
            return new DigitalSignatureField(this, field);
        }

        public DigitalSignatureField CreateDigitalSignatureField()
        {
            int n = SignatureFields().Count + 1;
            return CreateDigitalSignatureField("Signature" + n);
        }

        public SignatureHandlerId AddSignatureHandler(SignatureHandler signature_handler)
        {
            SignatureHandlerId id = new SignatureHandlerId(handlers.Count + 1, signature_handler);
            handlers.Add(id);
            return id;
        }

        internal void SetPermissions(PdfDictionary field, DigitalSignatureField.DocumentPermissions perms)
        {
            permissions[field] = perms;
        }

        internal bool TryGetPermissions(PdfDictionary field, out DigitalSignatureField.DocumentPermissions perms)
        {
            return permissions.TryGetValue(field, out perms);
        }

        /// <summary>The signature dictionary to be signed on the next save, with its handler.</summary>
        internal PdfDictionary PendingSignature { get; set; }

        internal SignatureHandler PendingHandler { get; set; }

        /// <summary>Saves the document to a buffer. Changes are always written as an incremental
        /// update, so earlier signatures stay valid.</summary>
        public byte[] Save(SDFDoc.SaveOptions flags)
        {
            byte[] result;
            if (original == null)
            {
                MemoryStream ms = new MemoryStream();
                Doc.Save(ms, false);
                result = ms.ToArray();
            }
            else
            {
                result = IncrementalWriter.Write(this);
            }

            // The saved bytes are the base of the next save.
            PendingSignature = null;
            PendingHandler = null;
            original = result;
            takeSnapshot();
            return result;
        }

        public void Save(string path, SDFDoc.SaveOptions flags)
        {
            File.WriteAllBytes(path, Save(flags));
        }

        /// <summary>Checks each signed signature field (see DigitalSignatureField.Verify).</summary>
        public SignaturesVerificationStatus VerifySignedDigitalSignatures(VerificationOptions opts)
        {
            bool any = false;
            SignaturesVerificationStatus status = SignaturesVerificationStatus.e_verified;
            DigitalSignatureFieldIterator itr = GetDigitalSignatureFieldIterator();
            for (; itr.HasNext(); itr.Next())
            {
                DigitalSignatureField f = itr.Current();
                if (!f.HasCryptographicSignature())
                {
                    continue;
                }
                any = true;
                VerificationResult r = f.Verify(opts);
                if (!r.GetVerificationStatus())
                {
                    return SignaturesVerificationStatus.e_failure;
                }
                if (r.HasTrustVerificationResult() && !r.GetTrustVerificationResult().WasSuccessful())
                {
                    status = SignaturesVerificationStatus.e_untrusted;
                }
            }
            return any ? status : SignaturesVerificationStatus.e_unsigned;
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (doc != null)
            {
                doc.Dispose();
            }
        }
    }
}
