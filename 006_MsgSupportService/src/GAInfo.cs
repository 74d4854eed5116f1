/*
 * Defines a protobuf-net contract for one event record, made of strings, two integers and a
 * string-to-string map. Each value sits in a private field behind a plain property, and the
 * property's ProtoMember number fixes its wire tag, so these numbers must stay unchanged for
 * existing serialized data to read back.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgSupportService
{
	[ProtoContract]
	public class GAInfo
	{
		private int _Pid;

		private string _Category;

		private string _Action;

		private string _Label;

		private string _Dimension;

		private string _Account;

		private string _GA4Id;

		private Dictionary<string, string> _Labels;

		private string _CoreFuncName;

		private string _EventType;

		private int _StepNum;

		/// <summary>
		/// FixedSize writes Pid as a fixed32 instead of a varint, so each value always takes four
		/// bytes on the wire; for example, 1 costs four bytes rather than one.
		/// </summary>
		[ProtoMember(1, DataFormat = DataFormat.FixedSize)]
		public int Pid
		{
			get { return this._Pid; }
			set { this._Pid = value; }
		}

		[ProtoMember(2)]
		public string Category
		{
			get { return this._Category; }
			set { this._Category = value; }
		}

		[ProtoMember(3)]
		public string Action
		{
			get { return this._Action; }
			set { this._Action = value; }
		}

		[ProtoMember(4)]
		public string Label
		{
			get { return this._Label; }
			set { this._Label = value; }
		}

		[ProtoMember(5)]
		public string Dimension
		{
			get { return this._Dimension; }
			set { this._Dimension = value; }
		}

		[ProtoMember(6)]
		public string Account
		{
			get { return this._Account; }
			set { this._Account = value; }
		}

		[ProtoMember(7)]
		public string GA4Id
		{
			get { return this._GA4Id; }
			set { this._GA4Id = value; }
		}

		/// <summary>
		/// protobuf-net writes the map as repeated key/value entries under tag 8, and a null map
		/// writes nothing.
		/// </summary>
		[ProtoMember(8)]
		public Dictionary<string, string> Labels
		{
			get { return this._Labels; }
			set { this._Labels = value; }
		}

		[ProtoMember(9)]
		public string CoreFuncName
		{
			get { return this._CoreFuncName; }
			set { this._CoreFuncName = value; }
		}

		[ProtoMember(10)]
		public string EventType
		{
			get { return this._EventType; }
			set { this._EventType = value; }
		}

		/// <summary>
		/// Also fixed four-byte, like Pid.
		/// </summary>
		[ProtoMember(11, DataFormat = DataFormat.FixedSize)]
		public int StepNum
		{
			get { return this._StepNum; }
			set { this._StepNum = value; }
		}
	}
}
