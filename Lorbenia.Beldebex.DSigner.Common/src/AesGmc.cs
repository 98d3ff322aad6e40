using Lorbenia.Beldebex.BCCrypto.Crypto.Engines;
using Lorbenia.Beldebex.BCCrypto.Crypto.Modes;
using Lorbenia.Beldebex.BCCrypto.Crypto.Parameters;

/// <summary>
/// AES-GCM for the bridge payloads ("aes_256-gmc-12"): the nonce is the first nonceLength bytes of
/// the given initialization vector, the 128-bit tag follows the ciphertext.
/// </summary>
internal static class AesGmc
{
    private const int MacSizeBits = 128;

    public static byte[] Encrypt(byte[] clearValue, byte[] key, byte[] initializationVector, int nonceLength)
    {
        return Process(true, clearValue, key, initializationVector, nonceLength);
    }

    /// <summary>
    /// Throws Lorbenia.Beldebex.BCCrypto.Crypto.InvalidCipherTextException when the tag does not
    /// match (wrong key, vector or altered data).
    /// </summary>
    public static byte[] Decrypt(byte[] encryptedValue, byte[] key, byte[] initializationVector, int nonceLength)
    {
        return Process(false, encryptedValue, key, initializationVector, nonceLength);
    }

    private static byte[] Process(bool encrypt, byte[] input, byte[] key, byte[] initializationVector, int nonceLength)
    {
        byte[] nonce = new byte[nonceLength];
        System.Array.Copy(initializationVector, nonce, nonceLength);
        var cipher = new GcmBlockCipher(new AesEngine());
        cipher.Init(encrypt, new AeadParameters(new KeyParameter(key), MacSizeBits, nonce));
        byte[] output = new byte[cipher.GetOutputSize(input.Length)];
        int length = cipher.ProcessBytes(input, 0, input.Length, output, 0);
        length += cipher.DoFinal(output, length);
        if (length == output.Length)
            return output;
        byte[] result = new byte[length];
        System.Array.Copy(output, result, length);
        return result;
    }
}
