/*
 * Exception thrown when a mobile signing does not finish in the allowed time.
 */
using System;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
	public class SigningTimedOutException : Exception
	{
		public SigningTimedOutException() : base("Signing unsuccessful within given time")
		{
		}
	}
}
