/*
 * Encrypts and decrypts strings and byte arrays with Rijndael, using a key and IV shared by all
 * instances. Strings pass through UTF-8 and Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal sealed class StringCipher
{
    private ICryptoTransform encryptor;
    private ICryptoTransform decryptor;
    private UTF8Encoding encoding;

    public StringCipher()
    {
        // Both transforms are created once per instance and reused for every call on it.
        RijndaelManaged rijndael = new RijndaelManaged();
        encryptor = rijndael.CreateEncryptor(Key, IV);
        decryptor = rijndael.CreateDecryptor(Key, IV);
        encoding = new UTF8Encoding();
    }

    private static byte[] Key = new byte[32];
    private static byte[] IV = new byte[16];

    public string Encrypt(string text)
    {
        // Null, empty or whitespace-only input gives an empty string rather than ciphertext, and
        // Decrypt maps that back to empty.
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }
        return Convert.ToBase64String(Encrypt(encoding.GetBytes(text)));
    }

    public string Decrypt(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return string.Empty;
        }
        return encoding.GetString(Decrypt(Convert.FromBase64String(text)));
    }

    public byte[] Encrypt(byte[] data)
    {
        return TransformBytes(data, encryptor);
    }

    public byte[] Decrypt(byte[] data)
    {
        return TransformBytes(data, decryptor);
    }

    protected byte[] TransformBytes(byte[] data, ICryptoTransform transform)
    {
        MemoryStream output = new MemoryStream();
        // Disposing the CryptoStream writes the final padded block into output. Reading output
        // inside the using block would miss that block.
        using (CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write))
        {
            cryptoStream.Write(data, 0, data.Length);
        }
        return output.ToArray();
    }
}
