/*
 * Status, error code and progress that accompany a NAS data packet, each a fixed-size 32-bit
 * protobuf field.
 */
using System;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
	[ProtoContract]
	public class NASCommon
	{
		[ProtoMember(1, DataFormat = DataFormat.FixedSize)]
		public int Status { set; get; }
		[ProtoMember(2, DataFormat = DataFormat.FixedSize)]
		public int Errcode { set; get; }
		[ProtoMember(3, DataFormat = DataFormat.FixedSize)]
		public int Progress { set; get; }
	}
}
