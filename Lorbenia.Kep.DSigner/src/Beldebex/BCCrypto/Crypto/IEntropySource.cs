namespace Lorbenia.Beldebex.BCCrypto.Crypto
{
    /**
     * All classes that implement this interface are sources of entropy.
     */
    internal interface IEntropySource
    {
        /**
         * Returns whether this entropy source provides full entropy.
         *
         * @return if true, output is considered full entropy otherwise not.
         */
        bool IsPredictionResistant
        {
            get;
        }

        /// <summary>
        /// Per the provider contract, each call yields the bitsRequired bits this source was
        /// created for.
        /// </summary>
        byte[] GetEntropy();

        int EntropySize { get; }
    }
}
