/*
 * Holds the preview state of one recovered DiskFile: its format, status, fail reason, text
 * content, repair path, purchase-prompt flag, archive listing and start time. Each setter assigns
 * only when the new value differs from the stored one, and none of them raises change
 * notification. ArchiveInfo pairs a count with a list of DiskBase entries.
 */
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;

namespace AnyDataRecovery.Models
{
    public class PreviewDiskFile : BindBase
    {
        protected DiskFile _DiskFile;
        public DiskFile DiskFile
        {
            get { return _DiskFile; }
            set { if (_DiskFile != value) { _DiskFile = value; } }
        }


        protected PreviewFormat _PreviewFormat;
        public PreviewFormat PreviewFormat
        {
            get { return _PreviewFormat; }
            set { if (_PreviewFormat != value) { _PreviewFormat = value; } }
        }

        protected PreviewStatus _PreviewStatus;
        public PreviewStatus PreviewStatus
        {
            get { return _PreviewStatus; }
            set { if (_PreviewStatus != value) { _PreviewStatus = value; } }
        }

        protected PreviewFailReason _FailReason;
        public PreviewFailReason FailReason
        {
            get { return _FailReason; }
            set { if (_FailReason != value) { _FailReason = value; } }
        }

        protected string _PreviewContent;
        public string PreviewContent
        {
            get { return _PreviewContent; }
            // For strings the != check compares contents, so assigning equal text is a no-op.
            set { if (_PreviewContent != value) { _PreviewContent = value; } }
        }


        protected string _RepairPath;
        public string RepairPath
        {
            get { return _RepairPath; }
            set { if (_RepairPath != value) { _RepairPath = value; } }
        }


        /// <summary>
        /// Starts true, so a new preview counts as repaired until something sets it to false.
        /// </summary>
        protected bool _HasRepaired = true;
        public bool HasRepaired
        {
            get { return _HasRepaired; }
            set { if (_HasRepaired != value) { _HasRepaired = value; } }
        }

        /// <summary>
        /// Also starts true, while the other fields start at their type defaults.
        /// </summary>
        protected bool _DisplayBuy = true;
        public bool DisplayBuy
        {
            get { return _DisplayBuy; }
            set { if (_DisplayBuy != value) { _DisplayBuy = value; } }
        }


        protected ArchiveInfo _ArchiveInfo;
        public ArchiveInfo ArchiveInfo
        {
            get { return _ArchiveInfo; }
            set { if (_ArchiveInfo != value) { _ArchiveInfo = value; } }
        }

        protected DateTime _StartTime;
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { if (_StartTime != value) { _StartTime = value; } }
        }
    }

    /// <summary>
    /// Count is stored on its own and this class never recomputes it from ArchiveDatas, so the two
    /// can differ. ArchiveDatas is null until it is assigned.
    /// </summary>
    public class ArchiveInfo
    {
        private int _Count;

        public int Count
        {
            get { return _Count; }
            set { this._Count = value; }
        }

        private List<DiskBase> _ArchiveDatas;

        public List<DiskBase> ArchiveDatas
        {
            get { return _ArchiveDatas; }
            set { _ArchiveDatas = value; }
        }
    }
}
