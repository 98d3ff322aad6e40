/*
 * Lists the compression algorithm codes; each member has an explicit number, so the values stay
 * the same if members are reordered.
 */
namespace Lorbenia.Beldebex.BCCrypto.Bcpg
{
    internal enum CompressionAlgorithmTag
    {
        Uncompressed = 0, /* Uncompressed                      */
        Zip = 1, /* ZIP (RFC 1951)                    */
        ZLib = 2, /* ZLIB (RFC 1950)                   */
        BZip2 = 3 /* BZip2                             */
    }
}
