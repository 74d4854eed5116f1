/*
 * A folder node in the recovered-file tree, plus a small running-total record for file statistics.
 * Child folders live in ChildFolderDic and in the bound Children collection, which CreateChilds
 * must create before any add, move, remove or clear has effect. Child file ids sit in a private
 * list guarded by its own lock, with a copying accessor and a lock-free one. The Children edits
 * take _childLock, the same lock registered with WPF so the view can read while another thread
 * writes, and they swallow any exception.
 */
using DataRecoveryParser.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace DataRecoveryParser.Models
{
	public class DiskFolder : DiskBase
	{
		public DiskFolder()
		{
			IsChecked = false;
			IsFolder = true;
			ChildFolderDic = new SafeDictionary<int, DiskFolder>();
			_childFileIds = new List<int>();
		}

		#region
		private uint _count;
		private bool _isExpanded;
		private bool _isHasChildItems;

		private List<int> _childFileIds;
		private ObservableCollection<DiskFolder> _children;
		private readonly object _fileIdLock = new object();
		private readonly object _childLock = new object();
		#endregion

		/// <summary>
		/// 数量
		/// </summary>
		public uint Count { get => _count; set { if (_count != value) { _count = value; RaisePropertyChanged(nameof(Count)); } } }

		/// <summary>
		/// 是否展开
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_isExpanded != value)
				{
					_isExpanded = value;
					RaisePropertyChanged(nameof(IsExpanded));
				}
			}
		}
		public ushort Level { get; set; }

		public bool IsHasChildItems
		{
			get { return _isHasChildItems; }
			set
			{
				if (_isHasChildItems != value)
				{
					_isHasChildItems = value;
					RaisePropertyChanged(nameof(IsHasChildItems));
				}
			}
		}

		public override string FullPath
		{
			get
			{
				// Type folders are grouping nodes with no path of their own, so they report null;
				// others rebuild the path from Id via DataParseHelper.
				if (IsTypeFolder)
				{
					return null;
				}
				return DataParseHelper.UnCompressPath(Id);
			}
		}

		public SafeDictionary<int, DiskFolder> ChildFolderDic { get; private set; }

		public List<int> ChildFileIds
		{
			get
			{
				lock (_fileIdLock)
				{
					// Returns a copy taken under the lock, so callers can iterate while AddFileIds
					// runs on another thread.
					return _childFileIds.ToList();
				}
			}
		}

		public List<int> NoLockChildFileIds
		{
			get
			{
				// No lock and no copy: changes through this list affect the folder directly, and
				// it must not be read during a concurrent AddFileIds.
				return _childFileIds;
			}
		}

		public uint ChildFileCount
		{
			get
			{
				return (uint)_childFileIds.Count;
			}
		}

		public ObservableCollection<DiskFolder> Children
		{
			get => _children;
			set
			{
				if (_children != value)
				{
					_children = value;
					RaisePropertyChanged(nameof(Children));
				}
			}
		}
		public void CreateChilds()
		{
			try
			{
				if (Children == null)
				{
					Children = new ObservableCollection<DiskFolder>();
					BindingOperations.EnableCollectionSynchronization(Children, _childLock);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Adds the folder unless it is there already, under the collection's lock, so the scan's
		/// reader and the view can add at once; index gives its place (null: at the end).
		/// </summary>
		public void AddChild(DiskFolder folder, Func<IList<DiskFolder>, int> index = null)
		{
			try
			{
				lock (_childLock)
				{
					if (Children != null && !Children.Contains(folder))
						Children.Insert(index?.Invoke(Children) ?? Children.Count, folder);
				}
			}
			catch
			{
			}
		}
		public void AddChild(IEnumerable<DiskFolder> folders)
		{
			foreach (var v in folders)
			{
				AddChild(v);
			}
		}
		public void MoveChild(int oldIndex, int newIndex)
		{
			try
			{
				lock (_childLock)
					Children?.Move(oldIndex, newIndex);
			}
			catch
			{
			}
		}

		public void RemoveChild(DiskFolder folder)
		{
			try
			{
				lock (_childLock)
					Children?.Remove(folder);
			}
			catch
			{
			}
		}
		public void ClearChilds()
		{
			try
			{
				lock (_childLock)
					Children?.Clear();
			}
			catch
			{
			}
		}

		public void AddFileIds(List<int> ids)
		{
			lock (_fileIdLock)
			{
				_childFileIds.AddRange(ids);
			}
		}

		/// <summary>
		/// Shallow node copy: children, file ids, Count and expansion state are not carried over,
		/// and the copy gets fresh empty collections from the constructor.
		/// </summary>
		public DiskFolder Copy()
		{
			return new DiskFolder()
			{
				Id = Id,
				ParentId = ParentId,
				FileName = FileName,
				FolderType = FolderType,
				PartitionType = PartitionType,
				MountPoint = MountPoint,
				Level = Level,
				IsTypeFolder = IsTypeFolder
			};
		}
	}

	public class ExtFileRecords
	{
		private ulong _fileCount;
		private ulong _totolSize;
		private ulong _maxFileSize;
		public ulong FileCount { get => _fileCount; set => _fileCount = value; }
		public ulong TotolSize { get => _totolSize; set => _totolSize = value; }
		public ulong MaxFileSize { get => _maxFileSize; set => _maxFileSize = value; }
		public ulong AvgSize
		{
			get
			{
				// With no files the average is 0 rather than a division by zero; otherwise integer
				// division truncates, e.g. 10 bytes over 3 files gives 3.
				if (FileCount == 0) { return FileCount; }
				return TotolSize / FileCount;
			}
		}
	}
}
