namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    /// <summary>
    /// OID and name of the timestamp hash algorithms. The names are the digest URIs that
    /// tsapolicies.xml lists and the signer compares with its digest method.
    /// </summary>
    public static class AlgorithmConstants
    {
        public const string SHA512OId = "2.16.840.1.101.3.4.2.3";
        public const string SHA512 = "http://www.w3.org/2001/04/xmlenc#sha512";

        public const string SHA256OId = "2.16.840.1.101.3.4.2.1";
        public const string SHA256 = "http://www.w3.org/2001/04/xmlenc#sha256";

        public const string SHA1OId = "1.3.14.3.2.26";
        public const string SHA1 = "http://www.w3.org/2000/09/xmldsig#sha1";

        public const string MD5OId = "1.2.840.113549.2.5";
        public const string MD5 = "http://www.w3.org/2001/04/xmldsig-more#md5";
    }
}
