/*
 * Describes one partition or volume reported by the scan engine, serialized both as protobuf and
 * under data-contract names, and bound to the view through SelectedBindBase. Several enum values
 * travel as ints through Enum* wrapper properties that cast to and from the enum-typed properties
 * further down, while those enum properties and the remaining [IgnoreDataMember] members are local
 * state not written out. PartitionFileType and OnlyDeepScan are computed from SystemType on each
 * read.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace DataRecoveryParser.Models
{
	[ProtoContract]
	public class DiskPartition : SelectedBindBase
	{
		/// <summary>
		/// Backing fields for the members that notify the view; the other properties are plain
		/// auto-properties and raise nothing.
		/// </summary>
		private ulong _totalSize;
		private ulong _freeSize;
		private bool _isLostPartition;
		private FileSystemType _systemType;
		private BitLockerStatus _bitLockerStatus;

		[ProtoMember(1), DataMember(Name = "uuid")]
		public string Uuid { get; set; }

		[ProtoMember(2), DataMember(Name = "device_id")]
		public string DeviceId { get; set; }

		[ProtoMember(3), DataMember(Name = "is_used_disk_id")]
		public bool IsUsedDiskId { get; set; }

		[ProtoMember(4), DataMember(Name = "can_read")]
		public bool CanRead { get; set; }

		[ProtoMember(5, DataFormat = DataFormat.FixedSize), DataMember(Name = "filesystem_type")]
		public int EnumSystemType { get => (sbyte)SystemType; set => SystemType = (FileSystemType)(sbyte)value; }
		[ProtoMember(6), DataMember(Name = "name")]
		public string Name { get; set; } = string.Empty;
		[ProtoMember(7, DataFormat = DataFormat.FixedSize), DataMember(Name = "index")]
		public int PartitionIndex { get; set; }

		[ProtoMember(8, DataFormat = DataFormat.FixedSize), DataMember(Name = "disk_offset")]
		public ulong DiskOffset { get; set; }

		[ProtoMember(9), DataMember(Name = "mount_point")]
		public string MountPoint { get; set; }

		[ProtoMember(10, DataFormat = DataFormat.FixedSize), DataMember(Name = "total_size")]
		public ulong TotalSize
		{
			get => _totalSize; set
			{
				if (_totalSize != value)
				{
					_totalSize = value;
					RaisePropertyChanged(nameof(TotalSize));
				}
			}
		}

		[ProtoMember(11, DataFormat = DataFormat.FixedSize), DataMember(Name = "free_size")]
		public ulong FreeSize
		{
			get => _freeSize;
			set
			{
				if (_freeSize != value)
				{
					_freeSize = value;
					RaisePropertyChanged(nameof(FreeSize));
				}
			}
		}

		[ProtoMember(12, DataFormat = DataFormat.FixedSize), DataMember(Name = "block_size")]
		public ulong BlockSize { get; set; }

		[ProtoMember(13, DataFormat = DataFormat.FixedSize), DataMember(Name = "bitlocker_status")]
		public int EnumBitLockerStatus { get => (byte)BitLockerStatus; set => BitLockerStatus = (BitLockerStatus)(byte)value; }
		[ProtoMember(14), DataMember(Name = "is_system_partition")]
		public bool IsSystemPartition { get; set; }

		[ProtoMember(15), DataMember(Name = "is_lost_partition")]
		public bool IsLostPartition
		{
			get => _isLostPartition;
			set
			{
				if (_isLostPartition != value)
				{
					_isLostPartition = value;
					RaisePropertyChanged(nameof(IsLostPartition));
				}
			}
		}

		[ProtoMember(16), DataMember(Name = "is_set_vmemory")]
		public bool IsSetVmemory { get; set; }

		[ProtoMember(17, DataFormat = DataFormat.FixedSize), DataMember(Name = "disk_index")]
		public int DiskIndex { get; set; }

		[ProtoMember(18), DataMember(Name = "is_external")]
		public bool IsExternal { get; set; }

		[ProtoMember(19, DataFormat = DataFormat.FixedSize), DataMember(Name = "disk_type")]
		public int EnumDiskType { get => (sbyte)DiskType; set => DiskType = (DataRecoveryParser.Models.DiskType)(sbyte)value; }

		[ProtoMember(20, DataFormat = DataFormat.FixedSize), DataMember(Name = "device_type")]
		public int EnumDiskDeviceType { get => (byte)DiskDeviceType; set => DiskDeviceType = (DataRecoveryParser.Models.DiskDeviceType)(byte)value; }

		[ProtoMember(21, DataFormat = DataFormat.FixedSize), DataMember(Name = "partition_type")]
		public int EnumVoumeType { get => (int)VoumeType; set => VoumeType = (VolumeType)value; }

		[ProtoMember(22, DataFormat = DataFormat.FixedSize), DataMember(Name = "media_attr")]
		public int EnumMediaAttribute { get => (sbyte)MediaAttribute; set => MediaAttribute = (DiskMediaAttribute)(sbyte)value; }

		/// <summary>
		/// SystemType feeds PartitionFileType and OnlyDeepScan, but changing it raises a notice
		/// only for SystemType itself.
		/// </summary>
		[IgnoreDataMember]
		public FileSystemType SystemType { get => _systemType; set { if (_systemType != value) { _systemType = value; RaisePropertyChanged(nameof(SystemType)); } } }
		[IgnoreDataMember]
		public BitLockerStatus BitLockerStatus { get => _bitLockerStatus; set { if (_bitLockerStatus != value) { _bitLockerStatus = value; RaisePropertyChanged(nameof(BitLockerStatus)); } } }

		[IgnoreDataMember]
		public DiskType DiskType { get; set; }
		[IgnoreDataMember]
		public DiskDeviceType DiskDeviceType { get; set; }

		[IgnoreDataMember]
		public VolumeType VoumeType { get; set; }
		/// <summary>
		/// 丢失分区索引
		/// </summary>
		[IgnoreDataMember]
		public byte LostIndex { get; set; }
		/// <summary>
		/// 未挂载分区索引
		/// </summary>
		[IgnoreDataMember]
		public byte UnmountedIndex { get; set; }
		[IgnoreDataMember]
		public bool IsUnmountedPartition { get; set; }
		[IgnoreDataMember]
		public DiskPartitionType PartitionType { get; set; }
		[IgnoreDataMember]
		public DiskPartitionType ScanPartitionType { get; set; }
		[IgnoreDataMember]
		public DiskMediaAttribute MediaAttribute { get; set; }
		[IgnoreDataMember]
		public string ScanFolder { get; set; }
		[IgnoreDataMember]
		public bool IsScanHistory { get; set; }
		[IgnoreDataMember]
		public bool EnableSmallMemory { get; set; }
		[IgnoreDataMember]
		public string ScanThumbFolder { get; set; }
		/// <summary>
		/// Takes the text after the last underscore of the enum name, e.g. FILESYSTEM_NTFS gives
		/// NTFS; a name with no underscore is returned whole.
		/// </summary>
		[IgnoreDataMember]
		public string PartitionFileType => SystemType.ToString().Split('_').LastOrDefault();
		/// <summary>
		/// True when SystemType is none of FAT16, FAT32, NTFS, exFAT, EXT4 and HFS, or when the
		/// partition is lost with an unknown file system; e.g. an NTFS partition gives false even
		/// when lost, and FILESYSTEM_UNKNOWN gives true either way.
		/// </summary>
		[IgnoreDataMember]
		public bool OnlyDeepScan => (IsLostPartition && SystemType == FileSystemType.FILESYSTEM_UNKNOWN) || (SystemType != FileSystemType.FILESYSTEM_FAT16 && SystemType != FileSystemType.FILESYSTEM_FAT32
			&& SystemType != FileSystemType.FILESYSTEM_NTFS && SystemType != FileSystemType.FILESYSTEM_EXFAT && SystemType != FileSystemType.FILESYSTEM_EXT4 && SystemType != FileSystemType.FILESYSTEM_HFS);
		/// <summary>
		/// Local list, not serialized and null until assigned.
		/// </summary>
		[IgnoreDataMember]
		public List<ScanHistory> ScanHistorys { get; set; }
	}
}
