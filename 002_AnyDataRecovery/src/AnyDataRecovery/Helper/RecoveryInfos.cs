/*
 * Holds the state of one recovery run as plain get/set properties over private fields, with no
 * validation or defaults, so each field stays null until a caller assigns it.
 */
using DataRecoveryParser.Models;
using System.Collections.Generic;

namespace AnyDataRecovery.Helper
{
    // This file defines RecoveryInfos class which contains all information about one recovery process.
    public class RecoveryInfos
    {
        private List<DiskFile> _files;
        /// <summary>
        /// Two-level lookup: by FolderType first, then by a string key, to a FileInfoRecord.
        /// </summary>
        private Dictionary<FolderType, Dictionary<string, FileInfoRecord>> _folderTypes;
        private GaRecoveryStatus _recoveryStatus;
        private FileInfoRecord _allFilesInfo;
        /// <summary>
        /// Nullable, so null (unassigned) stays distinct from false.
        /// </summary>
        private bool? _isRecoverySectionFiles;

        public List<DiskFile> Files { get => _files; set => _files = value; }

        public Dictionary<FolderType, Dictionary<string, FileInfoRecord>> FolderTypes { get => _folderTypes; set => _folderTypes = value; }

        public GaRecoveryStatus RecoveryStatus { get => _recoveryStatus; set => _recoveryStatus = value; }

        public FileInfoRecord AllFilesInfo { get => _allFilesInfo; set => _allFilesInfo = value; }

        public bool? IsRecoverySectionFiles { get => _isRecoverySectionFiles; set => _isRecoverySectionFiles = value; }
    }
}
