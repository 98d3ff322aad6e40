/*
 * Exposes the D.Signer Message Container component as a DBridge2 server plugin. It reports its
 * identifier, name and assembly version, and creates a DSigXadesToolsSession per connection with
 * its own APP_ID. That session later selects MessageContainerInvoker.
 */
using System;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools
{
	/// <summary>
	/// DBridge2 Server plugin pre komponent D.Signer Message Container.
	/// Nepomenovavte tento subor ani menny priestor!!!
	/// Nasledujuci kod kopirujte do suboru AppMain.cs pre dalsie pluginy.
	/// </summary>
	public class McDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
	{
		/// <summary>
		/// DSigXadesToolsSession.invokeFunc matches this identifier to choose
		/// MessageContainerInvoker.
		/// </summary>
		public const string APP_ID = "sk.lorbenia.ep.products.dsignertools.mc";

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
				return "D.Signer/XAdES MessageContainer .NET";
			});
		}

		public Task<string> GetApplicationVersion()
		{
			return Task.Run(() =>
			{
				// All three plugin classes sit in one assembly, so this reports the same version
				// as the others.
				return typeof(XadesExtenderDBridgeServerPlugin).Assembly.GetName().Version.ToString();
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
			// A new session per connection, keyed by APP_ID, so it does not share an invoker or
			// component instance with other connections.
			return Task.Run(() => (ISession)new DSigXadesToolsSession(connection, APP_ID));
		}
	}
}
