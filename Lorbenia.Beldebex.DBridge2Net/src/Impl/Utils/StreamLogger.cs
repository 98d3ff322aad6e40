/*
 * Copies a text stream to the error log line by line on its own thread, prefixing each line. The
 * thread ends when ReadLine returns null at the end of the stream.
 */
using System;
using System.Threading;
using System.IO;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Utils
{
	public class StreamLogger
	{
		private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(StreamLogger).FullName);

		private readonly string prefix;
        private readonly StreamReader inStr;

        public StreamLogger(string prefix, StreamReader inStr)
		{
			this.prefix = prefix;
			this.inStr = inStr;
		}

		/// <summary>
		/// Returns at once. The new thread is a foreground thread by default, so it can keep the
		/// process alive until the stream ends.
		/// </summary>
		public void Run()
		{
			new Thread(() =>
			{
				String line;
				while ((line = inStr.ReadLine()) != null)
				{
                    LOG.Error(prefix + " " + line);
                }
			}).Start();
		}
	}
}
