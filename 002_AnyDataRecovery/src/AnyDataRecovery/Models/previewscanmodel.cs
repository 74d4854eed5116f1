/*
 * Holds the bindable state for one file in the preview pane and for one document resource. Most
 * PreviewScanFile properties store their value through the base class's SetProperty. IsNeedSearch,
 * IsMatchFile and IsRepairFile are plain auto-properties that do not. DocumentThumbConverter reads
 * the wrapped DiskFile and RecoveryPath for paths and cache keys, and DeviceId is derived from the
 * DiskFile's parent objects. DocResourceFile stores only a path and derives its file name from it.
 */
using DataRecoveryParser;
using DataRecoveryParser.Extensions;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using TaoTie;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace AnyDataRecovery.Models
{
    /// <summary>
    /// 预览数据模型
    /// </summary>
    public class PreviewScanFile : SelectedBindBase
    {
        /// <summary>
        /// The wrapped scan result. DeviceId reads its TaskData, ParentPartition and ParentYard,
        /// and a null value makes DeviceId null.
        /// </summary>
        private DiskFile diskFile;
        private bool hasAlpha;
        private string previewText;
        private PreviewStatus previewStatus;
        /// <summary>
        /// A second status, separate from previewStatus, used for media decoding.
        /// </summary>
        private PreviewStatus decodeStatus;
        private PreviewFormat previewFormat;
        private string recoveryPath;
        private string thumbPath;
        private bool isDocRepairing;
        private bool isScrollToBottom;

        public DiskFile DiskFile
        {
            get 
            {
                return this.diskFile;
            }
            set
            {
                SetProperty(ref this.diskFile, value);
            }
        }

        /// <summary>
        /// 是否具有透明度的图片
        /// </summary>
        public bool HasAlpha
        {
            get
            {
                return this.hasAlpha;
            }
            set
            {
                SetProperty(ref this.hasAlpha, value);
            }
        }
        /// <summary>
        /// 预览文本
        /// </summary>
        public string PreviewText
        {
            get
            {
                return this.previewText;
            }
            set
            {
                SetProperty(ref this.previewText, value);
            }
        }
        /// <summary>
        /// 预览状态
        /// </summary>
        public PreviewStatus PreviewStatus
        {
            get { return previewStatus; }
            set
            {
                SetProperty(ref this.previewStatus, value);
            }
        }
        /// <summary>
        /// 解码媒体预览状态
        /// </summary>
        public PreviewStatus DecodeStatus
        {
            get { return decodeStatus; }
            set
            {
                SetProperty(ref this.decodeStatus, value);
            }
        }
        /// <summary>
        /// 预览文件格式
        /// </summary>
        public PreviewFormat PreviewFormat
        {
            get
            {
                return this.previewFormat;
            }
            set
            {
                SetProperty(ref this.previewFormat, value);
            }
        }

        #region [媒体预览]
        /// <summary>
        /// 恢复地址
        /// </summary>
        public string RecoveryPath
        {
            // DocumentThumbConverter also writes a shortcut preview next to this path: for a
            // RecoveryPath of x, the JPEG is x.jpg.
            get { return recoveryPath; }
            set
            {
                SetProperty(ref this.recoveryPath,value);
            }
        }
        /// <summary>
        /// 缩略图地址
        /// </summary>
        public string ThumbPath
        {
            get { return thumbPath; }
            set
            {
                SetProperty(ref this.thumbPath, value);
            }
        }
        #endregion

        #region [文档预览]
        /// <summary>
        /// 是否正在修复
        /// </summary>
        public bool IsDocRepairing
        {
            get { return isDocRepairing; }
            set
            {
                SetProperty(ref this.isDocRepairing,value);
            }
        }
        /// <summary>
        /// xl和doc文件需要滚动两次以上才能正确显示底部
        /// </summary>
        public bool IsScrollToBottom
        {
            get { return isScrollToBottom; }
            set
            {
                SetProperty(ref isScrollToBottom,value);
            }
        }
        /// <summary>
        /// 是否需要搜寻查找关键字
        /// </summary>
        public bool IsNeedSearch
        {
            // Set directly, without SetProperty, as are IsMatchFile and IsRepairFile.
            get;
            set;
        }
        /// <summary>
        /// 是否匹配成功
        /// </summary>
        public bool IsMatchFile
        {
            get;
            set;
        }
        /// <summary>
        /// 是否是修复的文件
        /// </summary>
        public bool IsRepairFile
        {
            get;
            set;
        }

        #endregion

        #region [需要Helper完成]

        /// <summary>
        /// 获取设备Id
        /// </summary>
        public string DeviceId
        {
            get
            {
                // Tried in order: TaskData.SonYard, then ParentPartition, then ParentYard. If
                // TaskData is set but its SonYard is null, the partition is tried next. With no
                // diskFile, or none of the three set, the result is null.
                if (diskFile != null)
                {
                    if (diskFile.TaskData != null && diskFile.TaskData.SonYard != null)
                    {
                        return diskFile.TaskData.SonYard.RealDeviceId;
                    }
                    else if (diskFile.ParentPartition != null)
                    {
                        return diskFile.ParentPartition.RealDeviceId;
                    }
                    else if (diskFile.ParentYard != null)
                    {
                        return diskFile.ParentYard.RealDeviceId;
                    }
                }
                return null;
            }
        }
        #endregion
    }
    public class DocResourceFile : SelectedBindBase
    {
        private string filePath;

        #region DL资源
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get
            {
                // Computed on every read with Path.GetFileName. For example, a FilePath ending in
                // \docs\a.xlsx gives a.xlsx, and a null FilePath gives null. There is no backing
                // field.
                return Path.GetFileName(FilePath);
            }
        }
        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            // Writes go through SetProperty. FileName has no setter and always follows this value.
            set { SetProperty(ref this.filePath,value); }
        }
        #endregion
    }
}
