using System;

namespace Lorbenia.Kep.DSigner.Error
{
	/// <summary>
	/// Base class for all exceptions thrown by DSigner
	/// </summary>
	public class DSignerException: Exception
	{
		private int		code;
		private string 	message;
		private object 	data;

		public DSignerException(int code, string message) : this(code, message, null)
		{
		}
		
		public DSignerException(int code, string message, object data) 
		{
			this.code = code;
			this.message = message;
			this.data = data;
		}

		internal DSignerException(ErrorCode errCode, string message, object data) 
		{
			this.code = (int) errCode;
			this.message = message;
			this.data = data;
		}

		public override string Message
		{
			get
			{
				return this.message;
			}
		}

		/// <summary>
		/// Gets the error code
		/// </summary>
		/// <returns>Error code</returns>
		public int GetCode()
		{
			return this.code;
		}

		/// <summary>
		/// Gets the error message
		/// </summary>
		/// <returns>Error message</returns>
		public string GetMessage()
		{
			return this.message;
		}

		public object GetData()
		{
			return this.data;
		}
	}
}
