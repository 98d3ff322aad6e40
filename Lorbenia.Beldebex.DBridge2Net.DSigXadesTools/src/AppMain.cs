/*
 * Exposes the ASiCFactory component to DBridge2 clients through a server plugin and a
 * per-connection session. The plugin reports its identifier, name and assembly version, and
 * CreateSession passes its APP_ID to a new DSigXadesToolsSession. The same session class serves
 * the Extender and Message Container plugins, each with its own APP_ID. On the first invocation
 * the session picks an invoker by that identifier and then reuses it. Each call runs on a
 * dedicated STA thread, and its result or exception is delivered through the returned task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools
{
	/// <summary>
	/// DBridge2 Server plugin pre komponent D.Signer ASiCFactory.
	/// Nepomenovavte tento subor ani menny priestor!!!
	/// Nasledujuci kod kopirujte do suboru AppMain.cs pre dalsie pluginy.
	/// </summary>
	public class AsicFactoryDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
	{
		/// <summary>
		/// Identifier given to the host and to every session this plugin creates; invokeFunc
		/// matches it to choose AsicFactoryInvoker.
		/// </summary>
		public const string APP_ID = "sk.lorbenia.ep.products.dsignertools.asicfactory";

		public Task<string> GetApplicationId()
		{
			return Task.Run(() =>
			{
				return APP_ID;
			});
		}

		public Task<string> GetApplicationName()
		{
			return Task.Run(() =>
			{
				return "ASiCFactory .NET";
			});
		}

		public Task<string> GetApplicationVersion()
		{
			return Task.Run(() =>
			{
				// Reports the assembly version, so it changes only when the assembly is rebuilt
				// with a new version.
				return typeof(AsicFactoryDBridgeServerPlugin).Assembly.GetName().Version.ToString();
			});
		}

		public override Task OnCreate(IServer server)
		{
			return Task.Run(() =>
			{
				Console.WriteLine("Spustam plugin: " + APP_ID);
			});
		}

		public override Task OnDestroy()
		{
			Console.WriteLine("Ukoncujem plugin: " + APP_ID);
			return Task.Run(() =>
			{
			});
		}

		public Task<ISession> CreateSession(IConnection connection)
		{
			// Each client connection gets its own session, so each connection also gets its own
			// invoker and component instance.
			return Task.Run(() => (ISession)new DSigXadesToolsSession(connection, APP_ID));
		}
	}




	/// <summary>
	/// Trieda, ktora je vytvorena pre kazdy "dbridge-2-client", ktory sa pokusa komunikovat cez tento "plugin" s requiredComponentom.
	/// </summary>
	class DSigXadesToolsSession : SessionBase, ISession
	{
		private readonly IConnection connection;
		/// <summary>
		/// Stays null until the first invocation, then is kept for the session's lifetime; state
		/// held by the component instance carries over between calls of one session.
		/// </summary>
		private IDInvoker invoker = null;
		private readonly string appId;

		public DSigXadesToolsSession(IConnection connection, string appId)
		{
			this.connection = connection;
			this.appId = appId;
			Console.WriteLine("Session vytvorena.");
		}

		public Task<object> OnInvocation(string methodName, List<object> args)
		{
			var tcs = new TaskCompletionSource<object>();
			// A new thread per call means no call blocks the host's thread pool while the
			// component works.
			var t = new Thread(new ThreadStart(() =>
			{
				try
				{
					// The result completes the task the host awaits; if invokeFunc throws, the
					// result is never set and the catch completes the task instead.
					tcs.SetResult(invokeFunc(methodName, args));
				}
				catch (Exception ex)
				{
					// The exception must be caught here: an unhandled exception on a raw thread
					// would end the process, so it is handed to the awaiting caller instead.
					tcs.SetException(ex);
				}
			}));
			// The apartment state must be set before Start; the COM components created by ProgID
			// in the invokers are called only from such single-threaded apartment threads.
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			return tcs.Task;
		}

		object invokeFunc(string methodName, List<object> args)
		{
			if (invoker == null)
			{
				// The session's appId decides the invoker, so one session class can serve all
				// three plugins.
				switch (appId)
				{
					case AsicFactoryDBridgeServerPlugin.APP_ID:
						invoker = new AsicFactoryInvoker(appId);
						break;
					case XadesExtenderDBridgeServerPlugin.APP_ID:
						invoker = new ExtenderInvoker(appId);
						break;
					case McDBridgeServerPlugin.APP_ID:
						invoker = new MessageContainerInvoker(appId);
						break;
				}
			}
			// ToArray makes a new array, so Tools.CastArguments converts values in that copy and
			// never in the caller's list.
			return invoker.InvokeMethod(methodName, args.ToArray());
		}

		/// <summary>
		/// Zavola sa pri ukonceni pluginu
		/// </summary>
		/// <returns></returns>
		public override Task OnDestroy()
		{
			Console.WriteLine("Ukoncujem sedenie plugin: " + appId);
			// Returns an already completed task; the invoker and its component instance are not
			// released here.
			return Task.FromResult((object)null);
		}

	}//class DSigXadesToolsSession
}
