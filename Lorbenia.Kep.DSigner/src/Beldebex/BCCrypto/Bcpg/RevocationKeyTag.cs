/*
 * Revocation key class values; each one is a single distinct bit of a byte.
 */
namespace Lorbenia.Beldebex.BCCrypto.Bcpg
{
    internal enum RevocationKeyTag : byte
    {
        ClassDefault = 0x80,
        ClassSensitive = 0x40
    }
}
