using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorbenia.Beldebex.DSignerCorePkcs11.Utils
{
	/// <summary>
	/// Protects strings with the data protection API (ProtectedData: DPAPI on Windows, a managed
	/// implementation on Mono). The protected form is Base64 text.
	/// </summary>
	class DataProtector
	{
		public enum Store
		{
			USE_MACHINE_STORE = 1,
			USE_USER_STORE
		}

		DataProtectionScope scope;

		public DataProtector(Store store)
		{
			scope = store == Store.USE_MACHINE_STORE ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
		}

		public string Encrypt(string plainText, string optionalEntropy)
		{
			return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), getEntropy(optionalEntropy), scope));
		}

		public string Decrypt(string cipherText, string optionalEntropy)
		{
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(cipherText), getEntropy(optionalEntropy), scope));
		}

		static byte[] getEntropy(string optionalEntropy)
		{
			return optionalEntropy == null ? null : Encoding.UTF8.GetBytes(optionalEntropy);
		}
	}
}
