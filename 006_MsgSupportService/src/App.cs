/*
 * Runs a WPF application whose startup builds a pipe server from the configured pipe name and a
 * log path under the application's base directory. The server's receive loop runs on a background
 * thread. Each message goes to the server, and an exit message shuts the application down.
 */
using System;
using System.IO;
using System.Threading;
using AnalyticsService;
using MsgSupportService.Properties;
using System.Windows;
using ProtoBuf;

namespace MsgSupportService
{
	public class App : Application
	{
		private static GAPipeServer s_server;

		[STAThread]
		public static void Main()
		{
			App app = new App();
			app.Run();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.GALogFile);
			s_server = new GAPipeServer(Settings.Default.PipeName, new GAService(logFile));
			// A background thread does not keep the process alive after Shutdown ends the
			// dispatcher loop.
			new Thread(() => s_server.Run(HandlePipeMessage)) { IsBackground = true }.Start();
		}

		private static void HandlePipeMessage(GAPipeMsg msg)
		{
			s_server.Handle(msg);
			if (msg != null && msg.IsExit)
			{
				Current.Dispatcher.BeginInvoke(new Action(() => Current.Shutdown()));
			}
		}
	}
}
