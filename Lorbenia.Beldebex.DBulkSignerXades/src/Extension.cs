/*
 * Holds one certificate extension as an identifier string, a critical flag and raw value bytes,
 * all set once by the constructor and exposed read-only.
 */
namespace Lorbenia.Beldebex.DBulkSignerXades
{
    public class Extension
    {
        private string extnID;
        public string ExtnID
        {
            get { return extnID; }
        }
        private bool critical;
        public bool Critical
        {
            get { return critical; }
        }
        private byte[] extnValue;
        public byte[] ExtnValue
        {
            // Returns the stored array itself, so a caller that changes its bytes changes this
            // object's value.
            get { return extnValue; }
        }

        public Extension(string extnID, bool critical, byte[] extnValue)
        {
            this.extnID = extnID;
            this.critical = critical;
            this.extnValue = extnValue;
        }
    }
}
