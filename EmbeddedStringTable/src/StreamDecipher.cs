internal static class StreamDecipher
{
    /// <summary>
    /// Transforms data in place and returns the same array. The key needs at least three bytes.
    /// Each generator step supplies two bytes, the low byte first, and the previous input byte
    /// feeds the next byte.
    /// </summary>
    public static byte[] ApplyKeystream(byte[] key, byte[] data)
    {
        byte salt = key[1];
        int length = data.Length;
        byte previous = (byte) (length + 11 ^ salt + 7);
        uint state = (key[0] | ((uint) key[2] << 8)) + ((uint) previous << 3);
        ushort random = 0;
        for (int i = 0; i < length; i++)
        {
            if ((i & 1) == 0)
            {
                state = state * 214013u + 2531011u;
                random = (ushort) (state >> 16);
            }

            byte low = (byte) random;
            random >>= 8;
            byte current = data[i];
            data[i] = (byte) (current ^ salt ^ previous + 3 ^ low);
            previous = current;
        }

        return data;
    }
}
