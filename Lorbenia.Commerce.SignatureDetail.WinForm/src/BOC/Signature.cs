using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Commerce.SignatureDetail.BOC
{
    /// <summary>
    /// A signature: its identifier, format (signature version), signing certificate, the signing
    /// time it claims and its time stamps.
    /// </summary>
    public class Signature
    {
        public string ID { get; set; }
        public string Version { get; set; }
        public X509Certificate2 Certificate { get; set; }
        public DateTime? SigningTime { get; set; }
        public List<TimeStamp> TimeStamps { get; } = new List<TimeStamp>();
    }

    /// <summary>
    /// A time stamp of a signature: its kind (the XAdES property that holds it), time and the
    /// certificate of the time-stamping authority.
    /// </summary>
    public class TimeStamp
    {
        public string Type { get; set; }
        public DateTime? Time { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
