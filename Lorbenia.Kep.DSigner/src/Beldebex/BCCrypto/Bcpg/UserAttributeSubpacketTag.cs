namespace Lorbenia.Beldebex.BCCrypto.Bcpg
{
	/// <remarks>
	/// Basic tags for PGP user attribute sub-packets.
	/// </remarks>
	internal enum UserAttributeSubpacketTag
	{
        /// <summary>
        /// Value 1 is the OpenPGP image attribute sub-packet type, so keep it fixed.
        /// </summary>
        ImageAttribute = 1
    }
}
