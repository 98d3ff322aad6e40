/*
 * An exception raised by the signature-related steps that adds no state to DSignerException. Its
 * constructors forward the code, message and optional data unchanged, and Message returns the
 * stored text through GetMessage.
 */
using System;

namespace Lorbenia.Kep.DSigner.Error
{
	/// <summary>
	/// Exception that that's thrown during sign operation
	/// </summary>
	public class SignatureException : DSignerException
	{
		public SignatureException(int code, string message) : base (code, message)
		{
		}
		
		public SignatureException(int code, string message, object data) : base(code, message, data) 
		{
		}

        internal SignatureException(ErrorCode errCode, string message, object data) : base(errCode, message, data) 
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
