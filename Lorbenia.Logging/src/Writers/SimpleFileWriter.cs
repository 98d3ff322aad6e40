/*
 * Appends serialized log entries to per-day fragment files and keeps one open append stream per
 * file path in a shared dictionary. Write builds the directory and file name from the entry's
 * creation time and hashes sensitive data items. It then serializes the entry and, under
 * _syncRoot, fetches or opens the stream, writes the bytes and flushes them. Opening a stream
 * starts a one-shot timer, whose handler closes idle streams and rearms itself while any remain.
 * Dispose stops the timer and closes all streams under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using Lorbenia.Logging.Configuration;
using Timer = System.Timers.Timer;

namespace Lorbenia.Logging.Writers
{
	public class SimpleFileWriter : ILogWriter, IDisposable
	{
		#region constants

		public const string LogFragmentFileExtension = "logfrag";

		/// <summary>
		/// Fallback flavor letters that GetFlavor picks from the configuration section's name when
		/// no flavor is configured.
		/// </summary>
		private const string BusinessLogFlavor = "B";
		private const string TraceLogFlavor = "T";


		/// <summary>
		/// Used both as the timer delay and as the idle age at which TimerOnElapsed closes a
		/// stream.
		/// </summary>
		private const int ExpungeInterval = 15 * 1000; // 15 seconds

		#endregion

		#region private fields

		private readonly SimpleFileWriterLoggingSection _config;
		private readonly string _processId;

		private readonly Timer _timer;
		/// <summary>
		/// Keyed by full file path and compared case-insensitively, so paths that differ only in
		/// case share one stream; guarded by _syncRoot.
		/// </summary>
		private readonly Dictionary<string, SimpleFileWriterStreamDescriptor> _streams;


		private bool _disposed;
		private readonly object _syncRoot = new object();
		/// <summary>
		/// A random key per writer instance, so equal sensitive values hash alike only within this
		/// instance's lifetime.
		/// </summary>
		private readonly byte[] _anonymizationKey = CreateAnonymizationKey();

		#endregion

		#region constructors

		public SimpleFileWriter(LoggingSection section)
		{
			// The cast throws InvalidCastException when the section is not a
			// SimpleFileWriterLoggingSection.
			_config = (SimpleFileWriterLoggingSection)section;

			_streams = new Dictionary<string, SimpleFileWriterStreamDescriptor>(StringComparer.InvariantCultureIgnoreCase);

			// D5 pads the id to at least five digits, so 42 becomes 00042.
			_processId = Process.GetCurrentProcess().Id.ToString("D5");

			// ExpungeInterval is in milliseconds
			_timer = new Timer { AutoReset = false, Interval = ExpungeInterval, Enabled = false };
			// With AutoReset off, the handler runs once per Start; GetStreamDescriptor starts the
			// timer and the handler restarts it itself.
			_timer.Elapsed += TimerOnElapsed;
		}

		private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
		{
			lock (_syncRoot)
			{
				// Streams last used before this cutoff are closed; a pass at 12:00:30 uses a
				// cutoff of 12:00:15.
				var tooOld = DateTime.UtcNow.AddMilliseconds(-ExpungeInterval); // ExpungeInterval is in milliseconds

				// ToList snapshots the matches so entries can be removed from the dictionary
				// inside the loop.
				foreach (var kvp in _streams.Where(o => o.Value.LastAccessed < tooOld).ToList())
				{
					kvp.Value.Dispose();
					_streams.Remove(kvp.Key);
				}

				// Rearms only while streams remain; otherwise the timer stays idle until the next
				// stream is opened.
				if (_streams.Count > 0)
				{
					_timer.Start();
				}
			}
		}

		#endregion

		#region protected methods

		private string GetFlavor()
		{
			// The derived value is stored back into the config, so later calls return it directly:
			// a section named businessLog gives B, any other name gives T.
			if (!string.IsNullOrEmpty(_config.Flavor))
			{
				return _config.Flavor;
			}

			var flavor = _config.Flavor;
			if (string.IsNullOrEmpty(flavor))
			{
				var sectionName = _config.SectionInformation.Name;

				if (sectionName == "businessLog")
				{
					flavor = BusinessLogFlavor;
				}
				else
				{
					flavor = TraceLogFlavor;
				}
			}

			return _config.Flavor = flavor;
		}

		#endregion

		#region public methods

		public void Write(LogEntry logEntry)
		{
			var directory = GetDirectory(logEntry);
			// Path/Date/
			var filename = GetFilename(logEntry, directory);

			// This replaces the entry's own data item text, so the caller's entry holds the
			// anonymized text afterwards.
			AnonymizeDataItems(logEntry);

			// Serialization runs outside the lock, so only stream access is serialized between
			// threads.
			var bytes = Serializer.Instance.GetBytes(logEntry);

			lock (_syncRoot)
			{
				var sd = GetStreamDescriptor(filename, directory, _syncRoot);

				sd.Stream.Write(bytes, offset: 0, count: bytes.Length);
				// A flush after each entry keeps the bytes from staying buffered in the stream.
				sd.Stream.Flush();
			}
		}

		private SimpleFileWriterStreamDescriptor GetStreamDescriptor(string filename, string directory, object syncRoot)
		{
			SimpleFileWriterStreamDescriptor sd;
			if (_streams.TryGetValue(filename, out sd))
			{
				// A stream that can no longer write, or is marked for disposal, is dropped and
				// replaced by a fresh one below.
				if (sd.Stream.CanWrite && !sd.ToBeDisposed)
				{
					sd.LastAccessed = DateTime.UtcNow;

					return sd;
				}
				else
				{
					_streams.Remove(filename);
					sd.Dispose();
				}
			}

			EnsureDirectoryExists(directory);

			// delete shared is added because the remote collector may need to delete the files it has already collected.
			sd = new SimpleFileWriterStreamDescriptor(syncRoot, File.Open(filename, FileMode.Append, FileAccess.Write, FileShare.Read | FileShare.Delete));

			// Starting the timer here schedules the idle check for the newly opened stream.
			_streams[filename] = sd;
			_timer.Start();

			return sd;
		}

		private void AnonymizeDataItems(LogEntry logEntry)
		{
			var sensitiveDataItems = logEntry.Data.Where(o => o.IsSensitive);

			using (var hmac = new HMACSHA256(_anonymizationKey))
			{
				foreach (var dataItem in sensitiveDataItems)
				{
					// Each sensitive value becomes the 44-character Base64 HMAC-SHA256 of its
					// UTF-8 bytes, so equal values still compare equal without exposing the text.
					var hashAsBase64String = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(dataItem.Data)));

					dataItem.Data = string.Format("* anonymized data ({0}) *", hashAsBase64String);
				}
			}
		}

		private static byte[] CreateAnonymizationKey()
		{
			var key = new byte[32];
			using (var rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(key);
			}
			return key;
		}

		private string GetFilename(LogEntry logEntry, string directory)
		{
			// YYYYMMDD_MachineName_Application_ProcessId_Flavor.logfrag
			return Path.Combine(directory, string.Format("{0:yyyy}{0:MM}{0:dd}_{1}_{2}_{3}_{4}.{5}",
				logEntry.TimeCreated, Environment.MachineName, GetApplicationName(), _processId, GetFlavor(), LogFragmentFileExtension));
		}

		private string GetDirectory(LogEntry logEntry)
		{
			// Year, month and day become nested folders under the configured path, with the
			// platform separator passed in as format argument {0}.
			return Path.Combine(_config.Path, string.Format("{1:yyyy}{0}{1:MM}{0}{1:dd}", Path.DirectorySeparatorChar, logEntry.TimeCreated));
		}

		private void EnsureDirectoryExists(string directoryPath)
		{
			if (!Directory.Exists(directoryPath))
			{
				Directory.CreateDirectory(directoryPath);
			}
		}


		private string GetApplicationName()
		{
			if (!string.IsNullOrEmpty(_config.Application))
			{
				return _config.Application;
			}

			// Service
			if (Assembly.GetEntryAssembly() != null)
			{
				// The result is cached in the config on both paths, so these lookups run only
				// once.
				return _config.Application = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.ModuleName);
			}

			// WebApplication
			return _config.Application = Path.GetFileName(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ApplicationBase));
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// Taking the lock keeps disposal from interleaving with a Write or a timer
					// pass that holds it.
					lock (_syncRoot)
					{
						if (_timer != null)
						{
							_timer.Stop();
							_timer.Dispose();
						}

						if (_streams != null)
						{
							foreach (var streamDescriptor in _streams)
							{
								streamDescriptor.Value.Dispose();
							}
							_streams.Clear();
						}
					}
				}
			}

			_disposed = true;
		}

		#endregion
	}
}
