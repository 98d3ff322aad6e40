namespace Lorbenia.Kep.DSigner.Cades.Envelopes.SMIME.LumiSoft
{
	/// <summary>
	/// Specifies what authentication will be used.
	/// </summary>
	public enum AuthType
	{
		/// <summary>
		/// Password is sent in plain text.
		/// </summary>
		Plain = 0,

		/// <summary>
		/// Deprecated !, unsecure authentication.
		/// </summary>
		/// <remarks>Deprecated, unsecure authentication.</remarks>
		APOP = 1,
		
		/// <summary>
		/// Goes through LOGIN SASL steps.
		/// </summary>
		LOGIN = 2,
		
		/// <summary>
		/// Goes trough CRAM_MD5 SASL steps.
		/// </summary>
		CRAM_MD5 = 3,

		/// <summary>
		/// Goes trough DIGEST_MD5 SASL steps.
		/// </summary>
		DIGEST_MD5 = 4
	}
}
