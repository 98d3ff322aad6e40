extern alias AsicF;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Asic = AsicF::Lorbenia.Beldebex.AsicFactory;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// The reading half that ucMain and DocUtility call (Initialize, IsInitialized, GetInfo,
    /// ErrorMessage and the file maps). It hands on to the AsicFactory library, which sorts and
    /// checks the container.
    /// </summary>
    internal sealed partial class AsicFactory
    {
        public static readonly string AsicNs = Asic.AsicFactoryBase.AsicNs;
        public static readonly string OdfManifestNs = Asic.AsicFactoryBase.OdfManifestNs;
        // the two namespaces of the other half (AsicFactory.cs, out of the build) that SizeFormatter binds
        public static readonly string SharedStringOne = StringResources.frz(1964100223);
        public static readonly string SharedStringFour = StringResources.frz(1964100326);

        private Reader reader;

        /// <summary>
        /// Signature, time stamp and data files by their normalized path in the container.
        /// </summary>
        public Dictionary<string, byte[]> CadesSignatures { get; private set; } = new Dictionary<string, byte[]>();
        public Dictionary<string, byte[]> Timestamps { get; private set; } = new Dictionary<string, byte[]>();
        public Dictionary<string, byte[]> XadesSignatures { get; private set; } = new Dictionary<string, byte[]>();
        public Dictionary<string, byte[]> DataObjectFiles { get; private set; } = new Dictionary<string, byte[]>();

        public string ErrorMessage
        {
            get { return reader == null ? "" : reader.ErrorMessage; }
        }

        public void Initialize(byte[] data)
        {
            Initialize(data, null);
        }

        public void Initialize(byte[] data, string fileName)
        {
            reader = new Reader();
            reader.Initialize("DViewer", data, fileName);
            CadesSignatures = new Dictionary<string, byte[]>();
            Timestamps = new Dictionary<string, byte[]>();
            XadesSignatures = new Dictionary<string, byte[]>();
            DataObjectFiles = reader.DataObjectFiles;
            if (!reader.IsInitialized())
            {
                return;
            }

            foreach (KeyValuePair<string, byte[]> cades in reader.CadesSignatures)
            {
                CadesSignatures.Add(cades.Key, cades.Value);
            }
            // The library keeps XAdES files and time stamps to itself; they are read from the
            // container under the paths its info names.
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (Asic.SignatureInfo sig in reader.GetInfo().SignatureInfoList)
                {
                    if (CadesSignatures.ContainsKey(sig.SignaturePathName))
                    {
                        continue;
                    }
                    ZipArchiveEntry entry = zip.Entries.First(e => Tools.ComparePaths(e.FullName, sig.SignaturePathName));
                    using (Stream s = entry.Open())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        (sig.SignaturePathName.ToLower().EndsWith(".tst") ? Timestamps : XadesSignatures).Add(sig.SignaturePathName, ms.ToArray());
                    }
                }
            }
        }

        public bool IsInitialized()
        {
            return reader != null && reader.IsInitialized();
        }

        public int CheckContainer()
        {
            return reader.CheckContainer();
        }

        public AsicInfo GetInfo()
        {
            Asic.AsicInfo info = reader.GetInfo();
            if (info == null)
            {
                return null;
            }

            List<SignatureInfoAsic> signatures = info.SignatureInfoList.Select(s => new SignatureInfoAsic()
            {
                SignaturePathName = s.SignaturePathName,
                SignedObjectInfoList = s.SignedObjectInfoList.Select(o => new SignedObjectInfo()
                {
                    ObjectPathName = o.ObjectPathName,
                    ObjectIdentifier = o.ObjectIdentifier,
                    Description = o.Description,
                    MimeType = o.MimeType,
                    DataB64 = o.DataB64,
                    Encoding = o.Encoding
                }).ToList()
            }).ToList();
            List<UnsignedObjectInfo> unsigned = info.UnsignedObjectInfoList.Select(u => new UnsignedObjectInfo(u.ObjectPathName, u.MimeType, u.DataB64)).ToList();
            return new AsicInfo((AsicType)(int)info.Type, info.SignatureFileCount, signatures, unsigned);
        }

        /// <summary>
        /// The library's factory, with the maps it shares with subclasses.
        /// </summary>
        private sealed class Reader : Asic.AsicFactoryBase
        {
            public Dictionary<string, byte[]> CadesSignatures { get { return cadesSignatures; } }
            public Dictionary<string, byte[]> DataObjectFiles { get { return dataObjectFiles; } }
        }
    }
}
