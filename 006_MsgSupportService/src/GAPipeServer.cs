using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using AnalyticsService;
using ProtoBuf;

namespace MsgSupportService
{
	/// <summary>
	/// Reads length-prefixed GAPipeMsg frames from every sender that connects to the pipe and hands
	/// the events to the analytics service. Holds no WPF type, so it runs without the App.
	/// </summary>
	public class GAPipeServer
	{
		private readonly object locker = new object();

		private readonly ManualResetEvent _exit = new ManualResetEvent(false);

		private readonly string _pipeName;

		private readonly GAService _service;

		private bool _isLogin;

		private string _account;

		public GAPipeServer(string pipeName, GAService service)
		{
			this._pipeName = pipeName;
			this._service = service;
		}

		/// <summary>
		/// Accepts senders until a message with IsExit has been handled; each message goes to handle.
		/// </summary>
		public void Run(Action<GAPipeMsg> handle)
		{
			new Thread(() => this.Accept(handle)) { IsBackground = true }.Start();
			this._exit.WaitOne();
		}

		/// <summary>
		/// Sends the event with the account of the last log-in while logged in; Login only changes
		/// that state; IsExit sends what is pending and ends Run.
		/// </summary>
		public void Handle(GAPipeMsg msg)
		{
			if (msg == null)
			{
				return;
			}
			lock (this.locker)
			{
				GAInfo info = msg.Info;
				if (msg.GAType == GAType.Login)
				{
					this._isLogin = msg.IsLogin;
					this._account = msg.IsLogin ? info?.Account : null;
				}
				else if (info != null)
				{
					this._service.Report(msg.GAType.ToString(), info.Pid, info.Category, info.Action, info.Label, info.Dimension,
						this._isLogin ? this._account : info.Account, info.GA4Id, info.Labels, info.CoreFuncName, info.EventType, info.StepNum, msg.IsSync);
				}
				if (msg.IsExit)
				{
					this._service.Flush();
					this._exit.Set();
				}
			}
		}

		private void Accept(Action<GAPipeMsg> handle)
		{
			// The next instance is made before the connected one is handed on, so one always waits: a sender
			// that connects while a reader closes its pipe is not lost.
			NamedPipeServerStream next = this.NewInstance();
			while (!this._exit.WaitOne(0))
			{
				next.WaitForConnection();
				NamedPipeServerStream pipe = next;
				next = this.NewInstance();
				new Thread(() => this.Read(pipe, handle)) { IsBackground = true }.Start();
			}
		}

		private NamedPipeServerStream NewInstance()
		{
			return new NamedPipeServerStream(this._pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
		}

		private void Read(NamedPipeServerStream pipe, Action<GAPipeMsg> handle)
		{
			using (pipe)
			{
				byte[] frame;
				while (!this._exit.WaitOne(0) && (frame = ReadFrame(pipe)) != null)
				{
					handle(DeserializeMessage<GAPipeMsg>(frame));
				}
			}
		}

		/// <summary>
		/// A four-byte little-endian length, then that many bytes; null when the sender has gone.
		/// </summary>
		private static byte[] ReadFrame(Stream stream)
		{
			byte[] prefix = ReadBytes(stream, 4);
			return prefix == null ? null : ReadBytes(stream, BitConverter.ToInt32(prefix, 0));
		}

		private static byte[] ReadBytes(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			for (int read = 0, n; read < count; read += n)
			{
				if ((n = stream.Read(buffer, read, count - read)) <= 0)
				{
					return null;
				}
			}
			return buffer;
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
