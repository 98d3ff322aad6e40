/*
 * Holds one extension entry: an identifier string, a critical flag and the value bytes, stored as
 * passed to the constructor and exposed through read-only properties.
 */
using System.Security.Cryptography.X509Certificates;
using Lorbenia.Beldebex.DSigXades.Utils;

namespace Lorbenia.Beldebex.DSigXades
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
			get { return extnID; }
		}
		
		public bool Critical
		{
			get { return critical; }
		}
		
		public byte[] ExtnValue
		{
			get { return extnValue; }
		}
	}
}
