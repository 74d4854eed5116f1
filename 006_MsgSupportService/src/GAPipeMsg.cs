/*
 * Defines the protobuf-net envelope read from the pipe: an event type, an optional GAInfo payload
 * and three flags, of which App checks IsExit.
 */
using ProtoBuf;

namespace MsgSupportService
{
	[ProtoContract, ProtoInclude(10, typeof(GAInfo))]
	public class GAPipeMsg
	{
		private GAType _GAType;

		private GAInfo _Info;

		private bool _IsSync;

		private bool _IsExit;

		private bool _IsLogin;

		[ProtoMember(1)]
		public GAType GAType
		{
			get { return this._GAType; }
			set { this._GAType = value; }
		}

		[ProtoMember(2)]
		public GAInfo Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}

		[ProtoMember(3)]
		public bool IsSync
		{
			get { return this._IsSync; }
			set { this._IsSync = value; }
		}

		/// <summary>
		/// A missing field reads back as false, so only an explicit true shuts the application
		/// down.
		/// </summary>
		[ProtoMember(4)]
		public bool IsExit
		{
			get { return this._IsExit; }
			set { this._IsExit = value; }
		}

		[ProtoMember(5)]
		public bool IsLogin
		{
			get { return this._IsLogin; }
			set { this._IsLogin = value; }
		}
	}
}
