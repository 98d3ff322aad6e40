namespace Lorbenia.Beldebex.BCCrypto.Bcpg
{
    /// <remarks>Basic type for a BCPG Key.</remarks>
    internal interface IBcpgKey
    {
        /// <summary>
        /// This is the sole member; key types expose the name of their encoding through Format.
        /// </summary>
        string Format { get; }

    }
}
