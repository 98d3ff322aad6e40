using System;
using System.IO;
using log4net;
using Lorbenia.eDesk.Bulk.Sender.Console;
using Lorbenia.eDesk.Bulk.Sender.Core;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using Lorbenia.Licensing.Client;

public sealed class SenderHost
{
	private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	private static Lorbenia.eDesk.Bulk.Sender.Core.DataModel.ConfigurationItemModel Configuration = null;

	private static void Main(string[] args)
	{
		// Handlers are attached before the licence check so that early failures and exits also
		// reach them.
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomain_UnhandledException);
		AppDomain.CurrentDomain.ProcessExit += new EventHandler(AppDomain_ProcessExit);
		bool licensed;
		try
		{
			licensed = LicenseConfiguration.GetLicenseBox().IsValid;
		}
		catch (Exception)
		{
			// A licence box that can't be built (under Mono its WPF half fails to load) is no licence.
			licensed = false;
		}
		if (!licensed)
		{
			System.Console.WriteLine(ConsoleResources.ErrorMessage_DeviceNotLicensed);
			return;
		}
		// Only the licence has been checked at this point; logging is not yet configured, so
		// failures here go to the console only.
		Configuration = ConfigurationHelper.LoadConfiguration();
		if (Configuration == null)
		{
			System.Console.WriteLine(ConsoleResources.ErrorMessage_ConfigurationNotFound);
			Environment.Exit(0);
		}
		// LOGFOLDER must be set before Configure() so the log4net config can resolve it, e.g.
		// LogsFolder "C:\Logs" gives "C:\Logs\Sender".
		GlobalContext.Properties["LOGFOLDER"] = Path.Combine(Configuration.LogsFolder, "Sender");
		log4net.Config.XmlConfigurator.Configure();
		// The error mail goes out with SendAsync, which keeps no process alive, and Main ends right
		// after SendMessages: the console waits for the mail so that it leaves.
		EmailSender.WaitForSending = true;
		Lorbenia.eDesk.Bulk.Sender.Console.Sender tool = new Lorbenia.eDesk.Bulk.Sender.Console.Sender(Configuration, args, false);
		tool.SendMessages();
	}

	private static void AppDomain_ProcessExit(object sender, EventArgs e)
	{
		// Configuration is still null if the process ends before or during loading, so the VPN
		// check is skipped then.
		if (Configuration != null && Configuration.UseOwnVPN && VpnManager.Manager.IsConnected)
		{
			Log.Info((object)"VPN is connected. Trying to disconnect.");
			if (VpnManager.Manager.Disconnect(false))
			{
				Log.Info((object)"VPN disconnected");
			}
			else
			{
				Log.Warn((object)"VPN debrancher failed");
			}
		}
	}

	private static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		Log.Fatal(e.ExceptionObject);
	}
}
