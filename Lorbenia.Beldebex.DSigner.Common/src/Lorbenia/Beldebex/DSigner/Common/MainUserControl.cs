namespace Lorbenia.Beldebex.DSigner.Common
{
    /// <summary>
    /// Rozhranie MainUserControl
    /// </summary>
    public interface IMainUserControl
    {
        /// <summary>Parametre podpisu</summary>
        string SignatureParameters { get; }

        /// <summary>Podpisovany dokument/e</summary>
        string SignedData { get; }

        /// <summary>Povolenie prístupu na tlačidlo "BtnSignedDataEnabled"</summary>
        SetEnableControl SetBtnSignedXmlEnabled { get; set; }

        /// <summary>Povolenie prístupu na tlačidlo "BtnSigParamsEnabled"</summary>
        SetEnableControl SetBtnSigParamsEnabled { get; set; }

        /// <summary>
        /// Nacitanie dát.
        /// </summary>
        void LoadData();

        /// <summary>
        /// Turns OCSP and CRL revocation checks on or off independently. The digest algorithm
        /// selects the hash used for the issuer name and key inside the OCSP request's CertID.
        /// </summary>
        void SetRevocationChecking(bool ocspCheck, bool crlCheck,
                Core.DigestAlgs ocspCertIDhashAlgorithm);
    }

    /// <summary>
    /// Delegát SetEnableControl povolenie pristupu na prvok
    /// </summary>
    /// <param name="value">povolenie pristupu</param>
    public delegate void SetEnableControl(bool value);
}
