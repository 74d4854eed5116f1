/*
 * Protobuf envelope for a NAS reply: the shared status block, the partition UUID and the file
 * entries found.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
	[ProtoContract]
	[ProtoInclude(4, typeof(NASCommon))]
	[ProtoInclude(5, typeof(DiskFile))]
	public class NASDiskDataWrapper
	{
		[ProtoMember(1)]
		public NASCommon Common { set; get; }
		[ProtoMember(2)]
		public string Uuid { set; get; }
		[ProtoMember(3)]
		public List<DiskFile> File_list { set; get; }
	}
}
