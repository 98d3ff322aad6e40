using System;
using System.Configuration;
using System.Linq;
using Lorbenia.Logging.Configuration;
using ConfigurationException = Lorbenia.Logging.Configuration.ConfigurationException;

namespace Lorbenia.Logging.Writers
{
	/// <summary>
	/// Creates the trace-log and business-log writers from the logging section group and keeps one
	/// of each until disposal.
	/// </summary>
	public class LogWriterFactory : ILogWriterFactory, IDisposable
	{
		private readonly LoggingSectionGroup _loggingSectionGroup;

		private ILogWriter _traceLogInstance;
		private ILogWriter _businessLogInstance;

		private bool _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="LogWriterFactory"/> class.
		/// </summary>
		public LogWriterFactory()
		{
			// The configuration is opened by explicit mapping to the file the current application
			// domain was set up with.
			var exeConfigurationFileMap = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
			var configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);

			// The first section group of this type is used whatever its name. A missing group
			// fails here, so the lock object below is never null.
			// Taken by index: Mono enumerates the collection's names, .NET Framework its groups.
			var sectionGroups = configuration.RootSectionGroup.SectionGroups;
			_loggingSectionGroup = Enumerable.Range(0, sectionGroups.Count).Select(sectionGroups.Get).OfType<LoggingSectionGroup>().FirstOrDefault();
			if (_loggingSectionGroup == null) throw ConfigurationException.GetConfigurationException(String.Format("Configuration section of type {0} was not found in active application config file.", typeof(LoggingSectionGroup).FullName));
		}

		/// <summary>
		/// Gets a log writer instance configured according to writers section in the config file.
		/// </summary>
		/// <returns>A log writer configured according to the writers configuration section.</returns>
		public ILogWriter GetTraceLogWriter()
		{
			// Checked again under the lock, so two threads cannot both create a writer.
			if (_traceLogInstance != null) return _traceLogInstance;

			//Acquire lock, and again check if writer does exist
			lock (_loggingSectionGroup)
			{
				if (_traceLogInstance != null) return _traceLogInstance;
				// If creation throws, the field stays null and the next call tries again.
				return (_traceLogInstance = GetLogWriter(_loggingSectionGroup.TraceLog));
			}
		}

		/// <summary>
		/// Gets a log writer instance configured according to writers section in the config file.
		/// </summary>
		/// <returns>A log writer configured according to the writers configuration section.</returns>
		public ILogWriter GetBusinessLogWriter()
		{
			if (_businessLogInstance != null) return _businessLogInstance;

			// Acquire lock, and again check if writer does exist
			lock (_loggingSectionGroup)
			{
				if (_businessLogInstance != null) return _businessLogInstance;
				return (_businessLogInstance = GetLogWriter(_loggingSectionGroup.BusinessLog));
			}
		}

		public ILogWriter GetLogWriter(LoggingSection configSection)
		{
			// The type name must be assembly-qualified unless the type is in this assembly or
			// mscorlib. The type needs a public constructor taking the section, and each call
			// creates a new writer.
			var logWriterType = Type.GetType(configSection.Type);
			if (logWriterType == null) throw ConfigurationException.GetConfigurationException(String.Format("Unable to resolve writer type ({0}) defined in configuration section '{1}'.", configSection.Type, configSection.SectionInformation.Name));

			var logWriter = (ILogWriter)Activator.CreateInstance(logWriterType, configSection);
			return logWriter;
		}

		/// <summary>
		/// Releases all resources used by this <see cref="LogWriterFactory"/> instance.
		/// </summary>
		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="LogWriterFactory"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// Release managed resources.
					lock (_loggingSectionGroup)
					{
						// Dispose Business Log writer, if created.
						(_businessLogInstance as IDisposable)?.Dispose();

						// Dispose Trace Log writer, if created.
						(_traceLogInstance as IDisposable)?.Dispose();
					}
				}
				_disposed = true;
			}
		}
	}
}
