/// <summary>
/// Transforms digest2 in place and returns that same array; digest1 needs at least three bytes. A
/// linear congruential step seeded from digest1[0], digest1[2] and digest2's length mixed with
/// digest1[1] yields two keystream bytes per step. Each output byte also mixes in digest1[1] and
/// the previous input byte plus 3.
/// </summary>
internal static class XorCipher
{
    public static byte[] XorWithKeystream(byte[] digest1, byte[] digest2)
    {
        var firstValue = digest1[1];
        int v2 = digest2.Length;
        byte v3 = (byte)(v2 + 11 ^ firstValue + 7);
        var propagateEncodeKey = (((uint)digest1[0]) | (uint)digest1[2] << 8) + ((uint)v3 << 3);
        ushort num2 = 0;
        for (int i = 0; i < v2; i++)
        {
            if ((i & 1) == 0)
            {
                propagateEncodeKey = (propagateEncodeKey * 214013) + 0x269ec3;
                num2 = (ushort)(propagateEncodeKey >> 0x10);
            }
            byte num4 = (byte)num2;
            num2 = (ushort)(num2 >> 8);
            byte num5 = digest2[i];
            digest2[i] = (byte)((byte)(((num5 ^ firstValue) ^ (byte)(v3 + 3)) ^ num4));
            v3 = num5;
        }
        return digest2;
    }
}
