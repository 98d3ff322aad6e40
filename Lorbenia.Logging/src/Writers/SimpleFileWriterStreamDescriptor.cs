using System;
using System.IO;

namespace Lorbenia.Logging.Writers
{
	/// <summary>
	/// Descriptor for stream used by <see cref="SimpleFileWriter"/> instances.
	/// </summary>
	public class SimpleFileWriterStreamDescriptor : IDisposable
	{
		/// <summary>
		/// Object used for synchronization.
		/// </summary>
		public readonly object SyncRoot;

		private bool _disposed;

		/// <summary>
		/// Time of last writing operation.
		/// </summary>
		public DateTime LastAccessed { get; set; }

		/// <summary>
		/// FileStream instance
		/// </summary>
		public FileStream Stream { get; private set; }

		/// <summary>
		/// FileSystemWatcher instance used to track deletion or renaming of the file.
		/// </summary>
		private FileSystemWatcher Watcher { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the stream is used, or should be disposed.
		/// </summary>
		public bool ToBeDisposed { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleFileWriterStreamDescriptor"/> class.
		/// </summary>
		/// <param name="syncRoot">The sync root.</param>
		/// <param name="stream">The stream.</param>
		public SimpleFileWriterStreamDescriptor(object syncRoot, FileStream stream)
		{
			// A null sync root gives the descriptor its own lock, so the watcher handlers and
			// Dispose still exclude each other.
			SyncRoot = syncRoot ?? new object();
			LastAccessed = DateTime.UtcNow;
			Stream = stream;

			var directory = Path.GetDirectoryName(stream.Name);
			var fileName = Path.GetFileName(stream.Name);

			// The watcher covers only this file's name in its directory, so a rename or delete of
			// this file marks the stream for disposal.
			Watcher = new FileSystemWatcher(directory, fileName);
			Watcher.Renamed += Watcher_Renamed;
			Watcher.Deleted += Watcher_Deleted;
			Watcher.EnableRaisingEvents = true;
		}

		void Watcher_Deleted(object sender, FileSystemEventArgs e)
		{
			lock (SyncRoot)
			{
				// The handler only raises the flag; closing the stream is left to whoever checks
				// ToBeDisposed. Events stop after the first one.
				ToBeDisposed = true;
				if (Watcher != null)
					Watcher.EnableRaisingEvents = false;
			}
		}

		void Watcher_Renamed(object sender, RenamedEventArgs renamedEventArgs)
		{
			lock (SyncRoot)
			{
				ToBeDisposed = true;
				if (Watcher != null)
					Watcher.EnableRaisingEvents = false;
			}
		}

		/// <summary>
		/// Releases all resources used by this <see cref="SimpleFileWriterStreamDescriptor"/> instance.
		/// </summary>
		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="SimpleFileWriterStreamDescriptor"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					lock (SyncRoot)
					{
						//Dispose of watcher.
						if (Watcher != null)
						{
							Watcher.EnableRaisingEvents = false;
							Watcher.Dispose();
							Watcher = null;
						}

						//Dispose of stream.
						if (Stream != null)
						{
							// Flush throws on a stream that can no longer be written, such as one
							// already closed.
							if (Stream.CanWrite)
							{
								// Flush stream.
								Stream.Flush();
							}
							// Close stream.
							Stream.Dispose();
							Stream = null;
						}
					}
				}
				// Set even when disposing is false, so any later call does nothing.
				_disposed = true;
			}
		}
	}
}
