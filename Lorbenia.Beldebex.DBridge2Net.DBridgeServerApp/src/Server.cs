/*
 * Runs a DBridgeServer from a hidden form: the constructor starts it with the command-line
 * arguments and blocks until the start ends. A false result or a fault logs an error and exits
 * with code 1, while success writes one NUL character to standard output.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;

namespace Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp {
	public partial class Server : Form {
		private static readonly ILogger LOG = LoggerFactory.GetLogger("Lorbenia.Beldebex.DBridge2Net.DBridgeServerApp");

		protected override CreateParams CreateParams {
			get {
				CreateParams cp = base.CreateParams;
				// Keeps the window off the taskbar and out of the Alt+Tab list.
				cp.ExStyle |= 0x80;	// Turn on WS_EX_TOOLWINDOW style bit
				return cp;
			}
		}

		public Server(string[] args) {
			InitializeComponent();
			Owner = new System.Windows.Forms.Form();
			this.Visible = false;

			LOG.Warn("Hello", null);

			Task<bool> serverStart = new DBridgeServer().Start(args);

			serverStart.ContinueWith(started => {
				if (!started.Result) {
					LOG.Error("Missing --dbridge2-token argument", null);
					System.Environment.Exit(1);
				}

				// Flushed at once so whatever reads the output sees this character without waiting
				// on buffering.
				Console.Out.Write("\0");
				Console.Out.Flush();
			}, TaskContinuationOptions.OnlyOnRanToCompletion);

			serverStart.ContinueWith(task => {
				if (task.Exception != null) {
					LOG.Error("Could not start server", task.Exception);
					System.Environment.Exit(1);
				}
			}, TaskContinuationOptions.OnlyOnFaulted);

			serverStart.Wait();
		}
	}
}
