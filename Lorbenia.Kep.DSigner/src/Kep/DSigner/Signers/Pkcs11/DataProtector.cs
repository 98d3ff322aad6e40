using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorbenia.Kep.DSigner.Signers.Pkcs11
{
    /// <summary>
    /// Protects strings with the data protection API (ProtectedData, which runs DPAPI on Windows
    /// and has a managed implementation on Mono). The protected form is Base64 text.
    /// </summary>
    internal class DataProtector
    {
        public enum Store
        {
            USE_MACHINE_STORE = 1,
            USE_USER_STORE
        }

        private DataProtectionScope scope;

        public DataProtector(Store store)
        {
            scope = store == Store.USE_MACHINE_STORE ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
        }

        public string Encrypt(string plainText, string optionalEntropy)
        {
            byte[] cipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), getEntropy(optionalEntropy), scope);
            return Convert.ToBase64String(cipher);
        }

        public string Decrypt(string cipherText, string optionalEntropy)
        {
            byte[] plain = ProtectedData.Unprotect(Convert.FromBase64String(cipherText), getEntropy(optionalEntropy), scope);
            return Encoding.UTF8.GetString(plain);
        }

        private static byte[] getEntropy(string optionalEntropy)
        {
            return optionalEntropy == null ? null : Encoding.UTF8.GetBytes(optionalEntropy);
        }
    }
}
