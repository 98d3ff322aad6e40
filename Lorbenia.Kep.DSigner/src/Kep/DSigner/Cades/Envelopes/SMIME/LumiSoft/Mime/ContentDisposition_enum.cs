namespace Lorbenia.Kep.DSigner.Cades.Envelopes.SMIME.LumiSoft.Mime
{
	/// <summary>
	/// Specifies Content-Disposition: 
	/// </summary>
	internal enum ContentDisposition_enum
	{		
		/// <summary>
		/// Content should be treated as attachment. Content is file that is meat to be saved to user 
		/// disk or sent to some application.
		/// </summary>
		Attachment = 0,

		/// <summary>
		/// Content should be displayed in body.
		/// </summary>
		Inline = 1,

		/// <summary>
		/// None of the above.
		/// </summary>
		NotSpecified = 30,

		/// <summary>
		/// Disposition type fails out of scope of the above. Property <b>MediaSubType</b>
		/// contains real media type.
		/// </summary>
		Unknown = 40
	}
}
