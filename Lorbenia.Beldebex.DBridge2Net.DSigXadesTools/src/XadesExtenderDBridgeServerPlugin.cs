/*
 * Exposes the D.Signer XAdES Extender component as a DBridge2 server plugin. It reports its
 * identifier, name and assembly version, and creates a DSigXadesToolsSession per connection with
 * its own APP_ID. That session later builds an ExtenderInvoker for that connection's calls.
 */
using System;
using System.Threading.Tasks;
using Lorbenia.Beldebex.DBridge2Net.DBridgeServerPlugin;
using Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools
{
	/// <summary>
	/// DBridge2 Server plugin pre komponent D.Signer Xades Extender.
	/// Nepomenovavte tento subor ani menny priestor!!!
	/// Nasledujuci kod kopirujte do suboru AppMain.cs pre dalsie pluginy.
	/// </summary>
	public class XadesExtenderDBridgeServerPlugin : DBridgeServerPluginBase, IDBridgeServerPlugin
	{
		/// <summary>
		/// DSigXadesToolsSession.invokeFunc matches this identifier to choose ExtenderInvoker.
		/// </summary>
		public const string APP_ID = "sk.lorbenia.ep.products.dsignertools.extender";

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
				return "D.Signer/XAdES Extender .NET";
			});
		}

		public Task<string> GetApplicationVersion()
		{
			return Task.Run(() =>
			{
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
			// Logs before returning an already empty task, so the message appears even if the host
			// never awaits the task.
			Console.WriteLine("Ukoncujem plugin: " + APP_ID);
			return Task.Run(() =>
			{
			});
		}

		public Task<ISession> CreateSession(IConnection connection)
		{
			// Each connection gets its own session, and the Extender component is created only
			// when that session receives its first call.
			return Task.Run(() => (ISession)new DSigXadesToolsSession(connection, APP_ID));
		}
	}
}
