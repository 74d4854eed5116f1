using System;
using System.IO;
using System.Windows;
using ProtoBuf;

namespace MsgSupportService
{
	public class App : Application
	{
		/// <summary>
		/// WPF requires an STA thread for the application and its windows.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			App app = new App();
			app.Run();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
		}

		private static void HandlePipeMessage(GAPipeMsg msg)
		{
		}

		/// <summary>
		/// Returns null for null input instead of throwing; callers must null-check the result,
		/// since an empty array still yields a default-valued instance.
		/// </summary>
		private static T DeserializeMessage<T>(byte[] data) where T : class
		{
			if (data == null)
			{
				return null;
			}
			using (MemoryStream stream = new MemoryStream(data))
			{
				return Serializer.Deserialize<T>(stream);
			}
		}
	}
}
