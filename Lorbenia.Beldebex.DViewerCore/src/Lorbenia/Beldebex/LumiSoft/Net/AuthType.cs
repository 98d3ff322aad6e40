namespace Lorbenia.Beldebex.LumiSoft.Net
{
	#region enum ClientAuthenticationType

    /// <summary>
    /// SMTP client authentication type.
    /// </summary>
    public enum AuthType
    {
        /// <summary>
        /// Plain authentication.  
        /// </summary>
        Plain,

        /// <summary>
        /// APOP authentication.
        /// </summary>
        APOP,

        /// <summary>
        /// LOGIN authentication.
        /// </summary>
        LOGIN,

        /// <summary>
        /// CRAM-MD5 authentication.
        /// </summary>
        CRAM_MD5,

        /// <summary>
        /// DIGEST-MD5 authentication.
        /// </summary>
        DIGEST_MD5,
	}

	#endregion

}
