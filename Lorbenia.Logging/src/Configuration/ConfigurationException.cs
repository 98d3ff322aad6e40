/*
 * Defines the exception raised for invalid logging configuration, derived from LoggingException.
 * The static GetConfigurationException helpers prefix any supplied text with a fixed sentence, so
 * "missing path" becomes "Invalid logging configuration. missing path". The constructors pass
 * their arguments unchanged to the base class.
 */
using System;

namespace Lorbenia.Logging.Configuration
{
	[Serializable]
	public class ConfigurationException : LoggingException
	{
		#region exceptions

		private const string ConfigurationExceptionMessage = "Invalid logging configuration.";

		public static ConfigurationException GetConfigurationException()
		{
			return new ConfigurationException(ConfigurationExceptionMessage);
		}

		public static ConfigurationException GetConfigurationException(string message)
		{
			return new ConfigurationException(ConfigurationExceptionMessage + " " + message);
		}

		public static ConfigurationException GetConfigurationException(string message, Exception innerException)
		{
			return new ConfigurationException(ConfigurationExceptionMessage + " " + message, innerException);
		}



		public ConfigurationException()
			: base()
		{
		}

		public ConfigurationException(string message)
			: base(message)
		{
		}

		public ConfigurationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		#endregion
	}
}
