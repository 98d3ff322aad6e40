// Stand-in for the EKR portal SOAP service (binding PortalServiceSoap, namespace http://ekr.colnasprava.sk/, path
// /ekrcrsrweb/PortalService.asmx) that the bulk signer's form-card settings (012 EFormSettingsForm, through 010's
// EkrCisService.PortalService) download the EKR code lists from. It listens on loopback and publishes the folder's
// zoznamCISForm.xml: DialsGet(digestValue) answers NOT_CHANGED when the digest is the Base64 SHA-256 of the file's
// UTF-8 text (what the client sends for its saved copy), else the file gzipped, Base64; an empty string when the
// folder holds no such file. DialsGet is the only PortalService call the code makes; any other operation gets a SOAP fault.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using LoopbackService;

namespace EkrService
{
    public sealed class PortalService : LoopbackSoapService
    {
        private const string Service = "http://ekr.colnasprava.sk/";

        private readonly string codeLists;

        public PortalService(string folder, int port = 0) : base(port, "ekrcrsrweb/PortalService.asmx")
        {
            codeLists = Path.Combine(folder, "zoznamCISForm.xml");
        }

        protected override XElement AnswerOperation(XElement operation)
        {
            if (operation.Name != XName.Get("DialsGet", Service))
                return null;
            string digest = (string)operation.Element(XName.Get("digestValue", Service)) ?? "";
            string result = "";
            if (File.Exists(codeLists))
            {
                using (var sha = SHA256.Create())
                    result = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(File.ReadAllText(codeLists)))) == digest
                        ? "NOT_CHANGED" : Convert.ToBase64String(GZip(File.ReadAllBytes(codeLists)));
            }
            return new XElement(XName.Get("DialsGetResponse", Service), new XElement(XName.Get("DialsGetResult", Service), result));
        }
        private static byte[] GZip(byte[] data)
        {
            var ms = new MemoryStream();
            using (var gzip = new GZipStream(ms, CompressionMode.Compress, true))
                gzip.Write(data, 0, data.Length);
            return ms.ToArray();
        }
    }
}
