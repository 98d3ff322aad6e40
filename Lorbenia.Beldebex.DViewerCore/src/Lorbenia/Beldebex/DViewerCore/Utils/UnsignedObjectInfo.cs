namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Třída obsahující popis nepodepsaného objektu
    /// </summary>
    public class UnsignedObjectInfo
    {
        /// <summary>
        /// This is a plain data holder. No field is validated, and dataB64 is kept as text without
        /// decoding.
        /// </summary>
        private string objectPathName;
        private string mimeType;
        private string dataB64;
		
		/// <summary>
		/// Creates a new unsigned object info class
		/// </summary>
		public UnsignedObjectInfo()
		{
		}
		
		/// <summary>
		/// Creates a new unsigned object info class
		/// </summary>
		/// <param name="objectPathName">Path name</param>
		/// <param name="mimeType">Mime type</param>
		/// <param name="b64Data">B64 encoded data</param>
		internal UnsignedObjectInfo(string objectPathName, string mimeType, string b64Data)
		{
			this.objectPathName = objectPathName;
			this.mimeType = mimeType;
            dataB64 = b64Data;
        }
		
		/// <summary>
		/// Path name
		/// </summary>
		public string ObjectPathName
        {
			get => objectPathName;
            set => objectPathName = value;
        }
		
		/// <summary>
		/// Base64 data
		/// </summary>
		public string DataB64
        {
            get => dataB64;
            set => dataB64 = value;
        }
		
		/// <summary>
		/// Mime type
		/// </summary>
		public string MimeType
        {
			get => mimeType;
            set => mimeType = value;
        }
    }
}
