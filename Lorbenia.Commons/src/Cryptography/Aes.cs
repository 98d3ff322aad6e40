/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding, using class-level
 * key and IV arrays, and exchanges the ciphertext as Base64 text; NetworkSettings uses it for the
 * stored proxy password. Encrypt and Decrypt map null or empty input to an empty string and
 * otherwise hand off to the private stream-based helpers.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Lorbenia.Commons.Cryptography
{
    public class Aes
    {
        /// <summary>
        /// Encrypt and Decrypt share both arrays, so a value round-trips only with the same bytes;
        /// changing either one makes previously saved Password elements fail to decrypt.
        /// </summary>
        private static byte[] IvParameterSpec = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private static byte[] SecretKeySpec = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Input must be Base64 produced by Encrypt: invalid Base64 throws FormatException, and
        /// corrupted data or a different key usually fails the padding check with a
        /// CryptographicException.
        /// </summary>
        public static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = SecretKeySpec;
                rijAlg.IV = IvParameterSpec;
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                return DecryptStringFromBytes(Convert.FromBase64String(value), rijAlg.Key, rijAlg.IV);
            }
        }

        /// <summary>
        /// For example, "abc" is 3 UTF-8 bytes, padded to one 16-byte block, which gives 24 Base64
        /// characters; text of exactly 16 bytes gains a full padding block, giving 32 bytes and 44
        /// characters.
        /// </summary>
        public static string Encrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = SecretKeySpec;
                rijAlg.IV = IvParameterSpec;
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                return Convert.ToBase64String(EncryptStringToBytes(value, rijAlg.Key, rijAlg.IV));
            }
        }

        /// <summary>
        /// This new RijndaelManaged instance relies on its defaults, CBC and PKCS7, which match
        /// what Encrypt and Decrypt set; those mode and padding settings are not passed in.
        /// </summary>
        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException(nameof(Key));
            }

            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException(nameof(IV));
            }

            byte[] encrypted;
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        // By default StreamWriter writes UTF-8 without a byte order mark.
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // Disposing the writer flushes the CryptoStream's final padded block into
                        // msEncrypt, so ToArray must run after that disposal.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return encrypted;
        }

        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }

            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException(nameof(Key));
            }

            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException(nameof(IV));
            }
            
            string plaintext = null;
            
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        // StreamReader decodes UTF-8, which matches the writer in
                        // EncryptStringToBytes.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
    }
}
