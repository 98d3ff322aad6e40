namespace Lorbenia.Beldebex.DSigner.Xades
{
    /// <summary>
    /// One extension of a time-stamp request: its OID, critical flag and value. The value is the
    /// base64 text of the DER-encoded extnValue, as written into the extensions XML that Tsp reads.
    /// </summary>
    public class Extension
    {
        public Extension(string extnID, bool critical, string extnValue)
        {
            ExtnID = extnID;
            Critical = critical;
            ExtnValue = extnValue;
        }

        public string ExtnID { get; }
        public bool Critical { get; }
        public string ExtnValue { get; }
    }
}
