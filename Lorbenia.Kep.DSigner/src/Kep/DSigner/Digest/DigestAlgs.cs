namespace Lorbenia.Kep.DSigner.Digest
{
    /// <summary>
    /// Identification of algorithms for computing message digest
    /// </summary>
    public enum DigestAlgs
    {
        /// <summary>
        /// SHA-1 algorithm with an output of 160 bits
        /// </summary>
        SHA1 = 0,
        /// <summary>
        /// SHA-2 algorithm with an 256 bit output
        /// </summary>
        SHA256 = 1,
        /// <summary>
        /// SHA-2 algorithm with an 384 bit output
        /// </summary>
        SHA384 = 2,
        /// <summary>
        /// SHA-2 algorithm wit an 512 bit output
        /// </summary>
        SHA512 = 3,
        /// <summary>
        /// SHA-2 optimized for 64-bit platform with an 256 bit output
        /// </summary>
        SHA_512_256 = 4,
        /// <summary>
        /// SHA-3 algorithm with an 256 bit output
        /// </summary>
        SHA3_256 = 5,
        /// <summary>
        /// SHA-3 algorithm with an 384 bit output
        /// </summary>
        SHA3_384 = 6,
        /// <summary>
        /// SHA-3 algorithm with an 512 bit output
        /// </summary>
        SHA3_512 = 7,
    }
}
