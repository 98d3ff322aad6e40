namespace Lorbenia.Kep.DSigner.Signers
{
    /// <summary>
    /// There is no return value or status; the only result is the signatureValue out parameter.
    /// </summary>
    public interface ISigner
    {
        /// <summary>
        /// Sign hash
        /// </summary>
        /// <param name="certificateData">Any data - e.g. certificate</param>
        /// <param name="dataToSign">Data to be signed</param>
        /// <param name="signatureValue">Signature value</param>
        void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue);
    }
}
