/*
 * Protects passwords with Windows DPAPI in the current-user scope plus fixed entropy, stores the
 * result as Base64, and converts between string and SecureString. Because of the CurrentUser
 * scope, a stored value decrypts only for the same Windows user account that encrypted it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public static class EncryptDecryptString {
        // entropy used for encryption and decryption
        private static byte[] entropy = Encoding.Unicode.GetBytes("Salt Is Not A Password");

        public static string EncryptString(SecureString input) {
            // The string is converted to UTF-16 bytes, so DecryptString must decode with
            // Encoding.Unicode to get the same text back.
            byte[] encryptedData = ProtectedData.Protect(Encoding.Unicode.GetBytes(ToInsecureString(input)), entropy, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encryptedData);
        }

        public static SecureString DecryptString(string encryptedData) {
            try {
                byte[] decryptedData = ProtectedData.Unprotect(Convert.FromBase64String(encryptedData), entropy, DataProtectionScope.CurrentUser);
                return ToSecureString(Encoding.Unicode.GetString(decryptedData));
            }
            // in case some old unencrypted passwords were in the old config file, simple boxed password is returned
            catch (Exception) { 
                // A null input makes FromBase64String throw, which leads here and gives an empty
                // SecureString; any other undecryptable text is returned unchanged.
                if (!string.IsNullOrEmpty(encryptedData))
                    return ToSecureString(encryptedData);
                else
                    return new SecureString();
            }
        }

        /// <summary>
        /// A null input throws on enumeration, which is why callers check IsNullOrEmpty first;
        /// after MakeReadOnly the result cannot be appended to.
        /// </summary>
        public static SecureString ToSecureString(string input) {
            SecureString secure = new SecureString();
            foreach (char c in input) {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToInsecureString(SecureString input) {
            string returnValue = string.Empty;
            // ZeroFreeBSTR clears the unmanaged copy even if the copy into a string fails; the
            // returned managed string is an ordinary string.
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try {
                returnValue = Marshal.PtrToStringBSTR(ptr);
            } finally {
                Marshal.ZeroFreeBSTR(ptr);
            }
            return returnValue;
        }
    }
}
