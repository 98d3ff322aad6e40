/*
 * Exception thrown when a mobile signing is cancelled.
 */
using System;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
	public class SigningCancelledException : Exception
	{
		public SigningCancelledException() : base("Signing has been cancelled")
		{
		}
	}
}
