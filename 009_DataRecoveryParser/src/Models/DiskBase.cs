/*
 * Abstract bindable base holding identity, parent link, name, path, type, size, times and several
 * selection flags. The flag setters and FileDecode setter raise PropertyChanged only when the
 * value really changes. Extension is computed on every read from _fileName through PathHelper, in
 * upper case with leading dots removed; if PathHelper returns ".jpg", it gives "JPG".
 */
using System;
using DataRecoveryParser.Helper;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
    [ProtoContract]
    public abstract class DiskBase : SelectedBindBase
    {
        #region Properties
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 上级ID
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// Protected so subclasses can set the name without the property; Extension reads this
        /// field directly.
        /// </summary>
        protected string _fileName;
        /// <summary>
        /// 文件名，不包含路径
        /// </summary>
		public string FileName { get { return _fileName;} 
        // Just stores the value, with no change notification, unlike the selection flags below.
        set
        {
           _fileName = value;
        }
        }

        /// <summary>
        /// 挂载点
        /// </summary>
        public string MountPoint { get; set; }

        /// <summary>
        /// 完整路径
        /// </summary>
        public virtual string FullPath { get; set; }

        /// <summary>
        /// 文档类型,视频/图片/文档等等
        /// </summary>
        public virtual FolderType FolderType { get; set; }

        /// <summary>
        /// 分区类型
        /// </summary>
        public DiskPartitionType PartitionType { get; set; }

        /// <summary>
        /// 扩展名
        /// </summary>
        public string Extension { get { return PathHelper.GetExtension(_fileName).ToUpperInvariant().TrimStart('.'); } }

        /// <summary>
        /// 文件大小
        /// </summary>
        public virtual UInt64? Size { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public virtual Int64? Create_time { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public virtual Int64? Modify_time { get; set; }

        /// <summary>
        /// 是否文件夹
        /// </summary>
        public bool IsFolder { get; set; }

        /// <summary>
        /// 是否【类型】文件夹，具体是一个视频文件，一张图片文件，一个word文档文件等
        /// </summary>
        public bool IsTypeFolder { get; set; }

        /// <summary>
        /// 是不是选中
        /// </summary>
        bool? _isChecked = false;
        /// <summary>
        /// Nullable, so null is a third state; any change, including to or from null, raises the
        /// notification.
        /// </summary>
        public bool? IsChecked
        {
            get { return this._isChecked; }

            set
            {
                // Setting the same value twice raises the event only once.
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    // CallerMemberName supplies "IsChecked" as the property name.
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Scan-view selection, not nullable, with the same notify-on-change rule.
        /// </summary>
        bool _isScanSelected;

        /// <summary>
        /// 是否扫描选中
        /// </summary>
        public bool IsScanSelected
        {
            get { return this._isScanSelected; }

            set
            {
                if (this._isScanSelected != value)
                {
                    this._isScanSelected = value;
                    this.RaisePropertyChanged();
                }
            }
        }


        /// <summary>
        /// 搜索界面，是不是选中
        /// </summary>
        bool? _isSearchChecked = false;
        /// <summary>
        /// Checked state for the search view, separate from IsChecked; both start as false.
        /// </summary>
        public bool? IsSearchChecked
        {
            get { return this._isSearchChecked; }

            set
            {
                if (this._isSearchChecked != value)
                {
                    this._isSearchChecked = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Search-view selection, separate from IsScanSelected.
        /// </summary>
        private bool _isSearchSelected;

        /// <summary>
        /// 是否搜索选中
        /// </summary>
        public bool IsSearchSelected
        {
            get { return _isSearchSelected; }
            set
            {
                if (_isSearchSelected != value)
                {
                    _isSearchSelected = value;
                    RaisePropertyChanged();
                }
            }
        }
		
		FileDecode _fileDecode;
        /// <summary>
        /// 文件识别情况
        /// </summary>
        public FileDecode FileDecode
        {
            get { return _fileDecode; }

            set
            {
                // Notifies only when the new value compares as different from the stored one.
                if (this._fileDecode != value)
                {
                    this._fileDecode = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        #endregion

    }
}
