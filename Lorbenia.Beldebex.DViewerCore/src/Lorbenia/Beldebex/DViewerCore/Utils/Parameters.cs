/*
 * Carries viewer display options, file name, language code, signature-validation URL, time-stamp
 * server and time-stamp requester, as read-only properties. Every value is set once by the
 * constructors.
 */
namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	public class Parameters
	{
		/// <summary>
		/// These initial values never survive, because both constructors run the full constructor,
		/// which overwrites them.
		/// </summary>
		private bool mCertificateParams = true;
		private bool mExpandTree = true;
		private string mLangCode;
		private string mFileName;
		private string mESKEPSignatureValidationUrl;
		private Tsa.TsaServer mTsaServer;
		private ITimestampRequester mTimestampRequester;

		/// <summary>
		/// The argument names differ from the properties they feed: showFileInfo sets
		/// ShowCertificateParms, showSignatureInfo sets ExpandedTree, behavior sets LangCode, and
		/// esKepSchUrl sets ESKEPSignatureValidationUrl.
		/// </summary>
		public Parameters(bool showFileInfo, bool showSignatureInfo, string behavior, string filename, string esKepSchUrl, Tsa.TsaServer defaultTSA, ITimestampRequester timestampRequester)
		{
			this.mCertificateParams = showFileInfo;
			this.mExpandTree = showSignatureInfo;
			this.mLangCode = behavior;
			this.mFileName = filename;
			this.mESKEPSignatureValidationUrl = esKepSchUrl;
			this.mTsaServer = defaultTSA;
			this.mTimestampRequester = timestampRequester;
		}

		/// <summary>
		/// Display settings only (the WinForms viewer): no signature-validation URL, time-stamp
		/// server or requester.
		/// </summary>
		public Parameters(bool certParm, bool expTree, string langCode, string fileName)
			: this(certParm, expTree, langCode, fileName, null, null, null)
		{
		}

		public bool ShowCertificateParms
		{
			get { return this.mCertificateParams; }
		}

		public bool ExpandedTree
		{
			get { return this.mExpandTree; }
		}

		public string LangCode
		{
			get { return this.mLangCode; }
		}

		public string FileName
		{
			get { return this.mFileName; }
		}

		public Tsa.TsaServer TsaServer
		{
			get { return this.mTsaServer; }
		}

		public string ESKEPSignatureValidationUrl
		{
			get { return this.mESKEPSignatureValidationUrl; }
		}

		public ITimestampRequester TimestampRequester
		{
			get { return this.mTimestampRequester; }
		}

	}
}
