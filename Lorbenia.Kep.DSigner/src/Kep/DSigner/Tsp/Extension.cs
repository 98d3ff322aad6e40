/*
 * Holds one extension as an identifier string, a criticality flag and a raw byte value, all fixed
 * by the constructor and exposed only through read-only properties.
 */
namespace Lorbenia.Kep.DSigner.Tsp
{
    public class Extension
    {
        private string extnID;
        private bool critical;
        private byte[] extnValue;

        public Extension(string extnID, bool critical, byte[] extnValue)
        {
            this.extnID = extnID;
            this.critical = critical;
            this.extnValue = extnValue;
        }

        public string ExtnID
        {
            get
            {
                return extnID;
            }
        }

        public bool Critical
        {
            get
            {
                return critical;
            }
        }

        /// <summary>
        /// Returns the same array the constructor received, so changes made through either
        /// reference are visible through the other.
        /// </summary>
        public byte[] ExtnValue
        {
            get
            {
                return extnValue;
            }
        }

        /// <summary>
        /// A static field rather than a const, so readers see whatever value the field holds at run
        /// time.
        /// </summary>
        public static string Ext10Ns = "http://www.lorbenia.sk/ep/products/dsigner/parameters/extensions/v1.0";
    }
}
