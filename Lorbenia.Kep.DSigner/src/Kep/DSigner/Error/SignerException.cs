/*
 * A DSignerException subclass with the same shape as SignatureException. Its constructors pass the
 * code, message and optional data straight to the base, and Message reads the stored text back
 * through GetMessage.
 */
using System;

namespace Lorbenia.Kep.DSigner.Error
{
	/// <summary>
	/// Exception that that's thrown during sign operation
	/// </summary>
	public class SignerException : DSignerException
	{
		public SignerException(int code, string message) : base (code, message)
		{
		}
		
		public SignerException(int code, string message, object data) : base(code, message, data) 
		{
		}

        internal SignerException(ErrorCode errCode, string message, object data)
            : base(errCode, message, data) 
		{
		}

        public override string Message
		{
			get
			{
				return GetMessage();
			}
		}
	}
}
