// Stand-in for pdftron.PDF.DigitalSignatureField and its iterator of the pdftron PDF SDK (not
// served): a signature form field, its signature dictionary (/V) and the request to sign it on the
// next save with the caller's SignatureHandler.
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using pdftron.Common;
using pdftron.SDF;

namespace pdftron.PDF
{
    public class DigitalSignatureField
    {
        /// <summary>DocMDP /P values (ISO 32000-1, 12.8.2.2).</summary>
        public enum DocumentPermissions
        {
            e_no_changes_allowed = 1,
            e_formfilling_signing_allowed = 2,
            e_annotating_formfilling_signing_allowed = 3,
            e_unrestricted = 4
        }

        private readonly PDFDoc owner;
        private readonly PdfDictionary field;

        internal DigitalSignatureField(PDFDoc owner, PdfDictionary field)
        {
            this.owner = owner;
            this.field = field;
        }

        public Obj GetSDFObj()
        {
            return new Obj(field);
        }

        /// <summary>True when the field holds a signature dictionary.</summary>
        public bool HasCryptographicSignature()
        {
            return PdfUtil.GetDict(field, "V") != null;
        }

        public string GetName()
        {
            PdfString t = PdfUtil.Deref(field.Elements["/T"]) as PdfString;
            return t == null ? null : PdfUtil.Text(t);
        }

        /// <summary>Makes this a certification signature that allows the given changes.</summary>
        public void SetDocumentPermissions(DocumentPermissions in_perms)
        {
            owner.SetPermissions(field, in_perms);
            PdfDictionary v = PdfUtil.GetDict(field, "V");
            if (v != null && owner.PendingSignature == v)
            {
                applyPermissions(v, in_perms);
            }
        }

        private void applyPermissions(PdfDictionary v, DocumentPermissions perms)
        {
            PdfDocument doc = owner.Doc;
            PdfDictionary param = new PdfDictionary(doc);
            param.Elements["/Type"] = new PdfName("/TransformParams");
            param.Elements["/P"] = new PdfInteger((int)perms);
            param.Elements["/V"] = new PdfName("/1.2");
            PdfDictionary sigRef = new PdfDictionary(doc);
            sigRef.Elements["/Type"] = new PdfName("/SigRef");
            sigRef.Elements["/TransformMethod"] = new PdfName("/DocMDP");
            sigRef.Elements["/TransformParams"] = param;
            PdfArray refs = new PdfArray(doc);
            refs.Elements.Add(sigRef);
            v.Elements["/Reference"] = refs;

            PdfDictionary catalog = doc.Internals.Catalog;
            PdfDictionary perm = new PdfDictionary(doc);
            PdfUtil.SetRef(perm, "DocMDP", v);
            catalog.Elements["/Perms"] = perm;
        }

        /// <summary>Creates the signature dictionary now and signs it with the handler when the
        /// document is next saved.</summary>
        public void SignOnNextSaveWithCustomHandler(SignatureHandlerId in_signature_handler_id)
        {
            if (in_signature_handler_id == null || in_signature_handler_id.Handler == null)
            {
                throw new PDFNetException("No signature handler.");
            }
            if (HasCryptographicSignature())
            {
                throw new PDFNetException("The field is already signed.");
            }
            PdfDocument doc = owner.Doc;
            SignatureHandler handler = in_signature_handler_id.Handler;
            PdfDictionary v = new PdfDictionary(doc);
            v.Elements["/Type"] = new PdfName("/Sig");
            v.Elements["/Filter"] = new PdfName("/" + handler.GetName());
            v.Elements["/SubFilter"] = new PdfName("/adbe.pkcs7.detached");
            v.Elements["/M"] = PdfUtil.MakeString("D:" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "Z");
            doc.Internals.AddObject(v);
            PdfUtil.SetRef(field, "V", v);

            // Signature flags: SignaturesExist and AppendOnly.
            PdfDictionary acro = owner.AcroForm(true);
            acro.Elements["/SigFlags"] = new PdfInteger(3);

            owner.PendingSignature = v;
            owner.PendingHandler = handler;
            DocumentPermissions perms;
            if (owner.TryGetPermissions(field, out perms))
            {
                applyPermissions(v, perms);
            }
        }

        private PdfDictionary sigDict()
        {
            PdfDictionary v = PdfUtil.GetDict(field, "V");
            if (v == null)
            {
                throw new PDFNetException("The field has no signature dictionary: call SignOnNextSave first.");
            }
            return v;
        }

        public void SetLocation(string in_location)
        {
            sigDict().Elements["/Location"] = PdfUtil.MakeString(in_location);
        }

        public void SetReason(string in_reason)
        {
            sigDict().Elements["/Reason"] = PdfUtil.MakeString(in_reason);
        }

        public void SetContactInfo(string in_contact_info)
        {
            sigDict().Elements["/ContactInfo"] = PdfUtil.MakeString(in_contact_info);
        }

        public string GetLocation()
        {
            return textOf("Location");
        }

        public string GetReason()
        {
            return textOf("Reason");
        }

        public string GetContactInfo()
        {
            return textOf("ContactInfo");
        }

        private string textOf(string key)
        {
            PdfDictionary v = PdfUtil.GetDict(field, "V");
            PdfString s = v == null ? null : PdfUtil.Deref(v.Elements["/" + key]) as PdfString;
            return s == null ? null : PdfUtil.Text(s);
        }

        /// <summary>Checks the signature against the signed bytes of the saved document.</summary>
        public VerificationResult Verify(VerificationOptions in_opts)
        {
            return SignatureVerifier.Verify(owner, field, in_opts);
        }
    }

    public class DigitalSignatureFieldIterator
    {
        private readonly List<DigitalSignatureField> fields;
        private int index;

        internal DigitalSignatureFieldIterator(List<DigitalSignatureField> fields)
        {
            this.fields = fields;
        }

        public bool HasNext()
        {
            return index < fields.Count;
        }

        public DigitalSignatureField Current()
        {
            if (index >= fields.Count)
            {
                throw new PDFNetException("The iterator is past the last field.");
            }
            return fields[index];
        }

        public void Next()
        {
            index++;
        }
    }
}
