namespace Lorbenia.Beldebex.BCCrypto.Asn1.Anssi
{
    /// <remarks>
    /// Anssi elliptic curve object identifiers.
    /// <p>
    /// ANSSI: Agence nationale de la sécurité des systèmes d'information <a
    /// href="ftp://ftp.sgdn.gouv.fr/SSI/SEC/crypto/ECC/courbes_ANSSI.pdf" >ftp://ftp.sgdn.gouv.fr/SSI/SEC/crypto/ECC/courbes_ANSSI.pdf</a>
    /// </p>
    /// </remarks>
    internal sealed class AnssiObjectIdentifiers
    {
        /// <summary>
        /// Private constructor keeps this a holder of static constants; FRP256v1 is read through
        /// the type, never an instance.
        /// </summary>
        private AnssiObjectIdentifiers()
        {
        }

        public static readonly DerObjectIdentifier FRP256v1 = new DerObjectIdentifier("1.2.250.1.223.101.256.1");
    }
}
