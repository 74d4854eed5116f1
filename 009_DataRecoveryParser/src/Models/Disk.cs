/*
 * Describes one physical disk as exchanged with the scan engine, readable both as protobuf
 * (numbered members) and as data-contract JSON (named members). The three enum properties at the
 * bottom are not serialized themselves; each travels as an int through its Enum* twin, whose
 * getter narrows the enum to a byte and whose setter narrows the incoming int back before casting.
 */
using System.Runtime.Serialization;
using ProtoBuf;
using DataRecoveryParser.Models;
namespace DataRecoveryParser.Models
{
	[ProtoContract, DataContract]
	public class Disk : SelectedBindBase
	{
		[ProtoMember(1), DataMember(Name = "uuid")]
		public string Uuid { get; set; }

		[ProtoMember(2), DataMember(Name = "device_id")]
		public string DeviceId { get; set; }

		[ProtoMember(3, DataFormat = DataFormat.FixedSize), DataMember(Name = "index")]
		public int Index { get; set; }

		[ProtoMember(4, DataFormat = DataFormat.FixedSize), DataMember(Name = "total_size")]
		public ulong TotalSize { get; set; }

		[ProtoMember(5), DataMember(Name = "name")]
		public string Name { get; set; }

		[ProtoMember(6), DataMember(Name = "is_external")]
		public bool IsExternal { get; set; }

		/// <summary>
		/// Only the low eight bits of the incoming int survive the setter: an incoming 255 becomes
		/// sbyte -1 before the cast to DiskType, and the getter sign-extends it back to -1.
		/// </summary>
		[ProtoMember(7, DataFormat = DataFormat.FixedSize), DataMember(Name = "disk_type")]
		public int EnumDiskType { get => (sbyte)DiskType; set => DiskType = (DataRecoveryParser.Models.DiskType)(sbyte)value; }

		/// <summary>
		/// Unlike the disk type above, this narrows through byte, so values 0 to 255 round-trip
		/// unchanged and a negative int comes back positive.
		/// </summary>
		[ProtoMember(8, DataFormat = DataFormat.FixedSize), DataMember(Name = "device_type")]
		public int EnumDiskDeviceType { get => (byte)DiskDeviceType; set => DiskDeviceType = (DataRecoveryParser.Models.DiskDeviceType)(byte)value; }

		[ProtoMember(9, DataFormat = DataFormat.FixedSize), DataMember(Name = "dpt_type")]
		public int EnumDiskPTType { get => (byte)DiskPTType; set => DiskPTType = (DataRecoveryParser.Models.DiskPTType)(byte)value; }

		[ProtoMember(10), DataMember(Name = "serial_number")]
		public string SerialNumber { get; set; }

		[ProtoMember(11), DataMember(Name = "is_dynamic")]
		public bool IsDynamic { get; set; }

		[ProtoMember(20), DataMember(Name = "vendor_name")]
		public string VendorName { get; set; }

		[ProtoMember(21), DataMember(Name = "product_name")]
		public string ProductName { get; set; }

		[IgnoreDataMember]
		public DiskType DiskType { get; set; }

		[IgnoreDataMember]
		public DiskDeviceType DiskDeviceType { get; set; }

		[IgnoreDataMember]
		public DiskPTType DiskPTType { get; set; }
	}
}
