namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
	/// <remarks>
	/// Cipher interface that allows for a digest to be generated on the data,
	/// some of which is recoverable on signature verification.
	/// </remarks>
	internal interface ISignerWithRecovery : ISigner
	{
	    /// <returns>True if the complete original message was recovered.</returns>
	    bool HasFullMessage();

	    /// <returns>
	    /// A reference to the recovered message.
	    /// </returns>
	    byte[] GetRecoveredMessage();

	    /// <summary>Perform an update with the recovered message before adding any other data. This must
	    /// be the first update method called, and calling it will result in the signer assuming that
	    /// further calls to update will include message content past what is recoverable.</summary>
	    /// <param name="signature">The signature to be verified.</param>
	    /// <exception cref="System.InvalidOperationException"/>
	    void UpdateWithRecoveredMessage(byte[] signature);
	}
}
