using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Lorbenia.Beldebex.AsicFactory.Utils;

namespace Lorbenia.Beldebex.AsicFactory
{
    /// <summary>
    /// Cryptographic Message Syntax (CMS) objektum bonontását támogatja.
    /// </summary>
    public class Signature
    {
        /// <summary>
        /// Type, CMS bytes and manifest bytes are fixed at construction and exposed only through
        /// read-only properties.
        /// </summary>
        private AsicType type;							        // Aláírás típusa
        private byte[] cmsStructure;							// Base64 decode-olt aláírás fájlban tárolt (Cades/P7M) CMS strukturális információi.
        private byte[] asicManifest;                            // Base64 decode-olt asicManifest.xml fájl tartalma az aszikban.
        private List<DataObject> dataObjects;					// Aszkon lévő, extra bevont file-ok listája.

        /// <summary>
        /// Chains with a null list, so DataObjects returns null rather than an empty list when no
        /// extra files are given.
        /// </summary>
        internal Signature(AsicType type, byte[] cmsStructure, byte[] asicManifest)
            : this(type, cmsStructure, asicManifest, null)
        {
        }

        internal Signature(AsicType type, byte[] cmsStructure, byte[] asicManifest, List<DataObject> dataObjects)
        {
            this.type = type;
            this.cmsStructure = cmsStructure;
            this.asicManifest = asicManifest;
            this.dataObjects = dataObjects;
        }

        /// <summary>
        /// Az aszikon alkalmazott aszik típus.
        /// </summary>
        public AsicType Type
        {
            get { return type; }
        }

        /// <summary>
        /// CMS struktura.
        /// </summary>
        public byte[] CmsStructure
        {
            get { return cmsStructure; }
        }

        /// <summary>
        /// asicManifest fájl.
        /// </summary>
        public byte[] AsicManifest
        {
            get { return asicManifest; }
        }

        /// <summary>
        /// Hozzárendelt adatobjektumok.
        /// </summary>
        public List<DataObject> DataObjects
        {
            get { return dataObjects; }
        }
    }
}
