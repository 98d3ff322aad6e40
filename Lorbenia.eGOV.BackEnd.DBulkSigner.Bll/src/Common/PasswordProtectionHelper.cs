/*
 * Encrypts and decrypts strings with Windows DPAPI in machine scope and a fixed entropy, carrying
 * the result as Base64. A value protected on one machine can be read there by any user, but not on
 * another machine.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    public static class PasswordProtectionHelper
    {
        private static readonly byte[] _entropy = Encoding.Unicode.GetBytes("ValidateSig");
        /// <summary>
        /// Any failure, such as invalid Base64 or data from another machine, returns null instead
        /// of throwing.
        /// </summary>
        public static string Decrypt(string hash)
        {
            try
            {
                byte[] decryptedByteArray 
                    = ProtectedData.Unprotect(Convert.FromBase64String(hash), _entropy, DataProtectionScope.LocalMachine);
                return Encoding.UTF8.GetString(decryptedByteArray);
            }
            catch (Exception) { return null; }
        }

        public static string Encrypt(string textToEncrypt)
        {
            return Convert.ToBase64String(
                            ProtectedData.Protect(
                                    Encoding.UTF8.GetBytes(textToEncrypt), _entropy, DataProtectionScope.LocalMachine));
        }
    }
}
