namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// Progress data for the file being processed: its name, its index and the total count.
    /// </summary>
    public class SignUpState
    {
	    private string _fileName;
	    private int _currentFileIndex;
	    private int _total;
        
	    public SignUpState()
        {
        }
        
        public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				_fileName = value;
			}
		}
		/// <summary>
		///     Obsahuje poradovú číslo aktuálne spracovávaného súboru
		/// </summary>
		public int CurrentFileIndex
		{
			get
			{
				return _currentFileIndex;
			}
			set
			{
				_currentFileIndex = value;
			}
		}

		/// <summary>
		///     Obsahuje celkový počet súborov,z ktorých sa vytvára eform.
		/// </summary>
		public int Total
		{
			get
			{
				return _total;
			}
			set
			{
				_total = value;
			}
		}
    }
}
