/*
 * Protobuf envelope pairing one partition UUID with the list of files the engine reports for it.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace DataRecoveryParser.Models
{
	[ProtoContract]
	[ProtoInclude(8, typeof(DiskFile))]
	public class DiskDataWrapper
	{
		[ProtoMember(6)]
		/// <summary>
		/// 分区UID
		/// </summary>
		public string Uuid { set; get; }
		[ProtoMember(7)]
		/// <summary>
		/// 文件集合
		/// </summary>
		public List<DiskFile> File_list { set; get; }
	}
}
