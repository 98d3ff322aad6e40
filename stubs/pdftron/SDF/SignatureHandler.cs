// Stand-in for pdftron.SDF.SignatureHandler of the pdftron PDF SDK (not served): the callback
// a caller subclasses to make the signature. On save PDFDoc hands it the bytes the /ByteRange
// covers (AppendData), asks for the signature (CreateSignature) and writes that into /Contents.
namespace pdftron.SDF
{
    public abstract class SignatureHandler
    {
        protected SignatureHandler() { }

        /// <summary>The /Filter name of the signatures this handler makes.</summary>
        public abstract string GetName();

        /// <summary>Called with the signed bytes, in order, possibly in several pieces.</summary>
        public abstract void AppendData(byte[] data);

        /// <summary>Drops the data appended so far.</summary>
        public abstract bool Reset();

        /// <summary>The signature (e.g. a DER CMS) over the appended data.</summary>
        public abstract byte[] CreateSignature();
    }

    /// <summary>Identifies a handler added to a document with PDFDoc.AddSignatureHandler.</summary>
    public class SignatureHandlerId
    {
        internal SignatureHandlerId(int id, SignatureHandler handler)
        {
            Id = id;
            Handler = handler;
        }

        internal int Id { get; private set; }

        internal SignatureHandler Handler { get; private set; }
    }
}
