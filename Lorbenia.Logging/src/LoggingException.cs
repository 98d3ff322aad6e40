using System;

namespace Lorbenia.Logging
{
	/// <summary>
	/// Exception thrown when a logging operation fails.
	/// </summary>
	[Serializable]
	public class LoggingException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LoggingException"/> class.
		/// </summary>
		public LoggingException()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoggingException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public LoggingException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoggingException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the this exception.</param>
		public LoggingException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
