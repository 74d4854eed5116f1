/*
 * Holds one recovered file entry as decoded from the engine's protobuf stream, and lets views
 * track its preview and repair state. Paths are not kept as strings: the SourcePath and FullPath
 * setters hand the text to DataParseHelper's shared dictionaries and keep only a small key, and
 * the getters rebuild the text from that key on each read. Storage runs are likewise packed on set
 * into FileStoragesData and unpacked on each get.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using DataRecoveryParser.Helper;

namespace DataRecoveryParser.Models
{
	[ProtoContract]
	[ProtoInclude(21, typeof(StorageInfo))]
	public class DiskFile : DiskBase
	{
		/// <summary>
		/// Key pair that DataParseHelper returns for SourcePath; both are needed to rebuild it.
		/// </summary>
		private int _sourcePathIndex;

		private string _sourceName;

		public int ParentTypeId { set; get; }

		[ProtoMember(1, DataFormat = DataFormat.FixedSize)]
		public FileScanType ScanType { get; set; }

		/// <summary>
		/// 文件是否已经被删除
		/// False：已删除
		/// True：正常文件
		/// </summary>
		/// <summary>
		/// The file's category, as the engine sends it.
		/// </summary>
		[ProtoMember(2, DataFormat = DataFormat.FixedSize)]
		public override FolderType FolderType
		{
			get => base.FolderType;
			set => base.FolderType = value;
		}

		[ProtoMember(3)]
		public bool IsExist { get; set; }

		/// <summary>
		/// 是否是原位恢复的
		/// True： 原位恢复  --不需要还原目录树
		/// Flase：不是原位恢复 --需要还原目录树
		/// </summary>
		[ProtoMember(4)]
		public bool IsLostLocation { get; set; }

		[ProtoMember(6)]
		public string TempFullPath { get; set; }

		[ProtoMember(7)]
		public string SourcePath
		{
			get
			{
				return DataParseHelper.UnCompressSourcePath(_sourceName, _sourcePathIndex);
			}
			set
			{
				_sourcePathIndex = DataParseHelper.SaveSourcePathToDic(value, out _sourceName);
			}
		}

		[ProtoMember(8, DataFormat = DataFormat.FixedSize)]
		public override ulong? Size
		{
			get => base.Size;
			set => base.Size = value;
		}

		[ProtoMember(9, DataFormat = DataFormat.FixedSize)]
		public override long? Create_time
		{
			get => base.Create_time;
			set => base.Create_time = value;
		}

		[ProtoMember(10, DataFormat = DataFormat.FixedSize)]
		public override long? Modify_time
		{
			get => base.Modify_time;
			set => base.Modify_time = value;
		}

		/// <summary>
		/// file storages.
		/// </summary>
		[ProtoMember(12)]
		public List<StorageInfo> Storage
		{
			get
			{
				// Decodes a fresh list on every read, so edits made to the returned list are not
				// kept; with no packed data this yields null.
				return StorageInfo.ParseStoragesDataToList(FileStoragesData);
			}
			set//反序列化时触发
			{
				// A null list leaves the previously packed bytes unchanged.
				if (value != null)
				{
					List<byte> data = new List<byte>();
					foreach (var v in value)
					{
						// Records are simply concatenated; each begins with its own tag byte
						// giving its length, which is what lets ParseStoragesDataToList walk them
						// back apart.
						data.AddRange(StorageInfo.Compress(v));
					}
					FileStoragesData = data.ToArray();
					data.Clear();
					data = null;
				}
			}
		}

		[ProtoMember(13, DataFormat = DataFormat.FixedSize)]
		public TagsType TagType { get; set; }

		[ProtoMember(14)]
		public string TagName { set; get; }

		[ProtoMember(18)]
		/// <summary>
		/// 文件全路径
		/// </summary>
		public override string FullPath
		{
			set
			{
				// Only the name key is kept here; the getter also passes ParentId, so the rebuilt
				// path depends on ParentId as well.
				DataParseHelper.SavePathToDic(value, this, out _fileName);
			}
			get
			{
				return DataParseHelper.UnCompressPath(this, _fileName, ParentId);
			}
		}

		/// <summary>
		/// Packed storage runs, the actual storage behind Storage; not itself a protobuf member.
		/// </summary>
		public byte[] FileStoragesData { get; set; }

		/// <summary>
		/// 过滤字段
		/// </summary>
		[ProtoMember(20)]
		public int FilterKey { get; set; }

		private bool _isPreviewChecked;

		private bool _isPreviewSelected;

		private bool _isRepairSuccessed;

		/// <summary>
		/// 设备选中
		/// </summary>
		public bool IsPreviewChecked { get => _isPreviewChecked; set { if (_isPreviewChecked != value) { _isPreviewChecked = value; RaisePropertyChanged(nameof(IsPreviewChecked)); } } }

		/// <summary>
		/// UI选中
		/// </summary>
		public bool IsPreviewSelected { get => _isPreviewSelected; set { if (_isPreviewSelected != value) { _isPreviewSelected = value; RaisePropertyChanged(nameof(IsPreviewSelected)); } } }

		/// <summary>
		/// Like the two preview flags, raises PropertyChanged only when the value actually changes,
		/// so repeated writes of the same value cause no view refresh.
		/// </summary>
		public bool IsRepairSuccessed { get => _isRepairSuccessed; set { if (_isRepairSuccessed != value) { _isRepairSuccessed = value; RaisePropertyChanged(nameof(IsRepairSuccessed)); } } }
	}
}
