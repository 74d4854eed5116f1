/*
 * Builds short label strings from the application's current state and sends them as tracking
 * events, mostly through _eventVM.TrackEvent and a few through _firebaseAnalManager. Most flag
 * getters read only the first entry of AllPartitions.Instance.SelectDiskPartitions and return an
 * empty string when nothing is selected. The event senders then join these flags with underscores.
 * Scan-flow methods also read the action history kept in GAHelper. Two pieces of static state are
 * shared: FinishedFuncName makes some completion events fire once until GADiskSize or
 * GAFilterExcuteStatus clears it, and CurrentKeepScanTag is appended to scan tags when it is
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AnyDataRecovery.Models.Partitions;
using DataRecoveryParser.Models;
using TS.Base.Log;
using AnyDataRecovery.UI.Viewer;
using AnyDataRecovery.UI.Pages;
using System.IO;
using DataRecoveryParser.Common;
using System.Linq;
using AnyDataRecovery.UI.Controls;
using System.Runtime.CompilerServices;
using IxdeNia;
using CommonRegister;
using AnyDataRecovery.Models.PE;
using AnyDataRecovery.Models;

namespace AnyDataRecovery.Helper
{
    public static partial class GaBizHelper
    {
        /// <summary>
        /// Once-only gate for completion events. GaRegisteredUserFinishRecovery records
        /// "CompletedRecovery" here and GAFinishScanAllFileCountAndSize records "FinischScan", and
        /// each skips its event while its name is present. Entries are removed only by
        /// ResetFinishedRecoveryStatus. The list is static and has no locking, so every caller in
        /// the process shares it.
        /// </summary>
        private static readonly List<string> FinishedFuncName = new List<string>();

        /// <summary>
        /// Suffix for scan tags. GA4Scan adds it with a leading underscore only when it is
        /// non-empty. GADiskSize resets it to empty.
        /// </summary>
        private static string CurrentKeepScanTag = "";

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetFinishedRecoveryStatus()
        {
            // Clearing re-arms every once-only event at the same moment; there is no way here to
            // reset a single name.
            FinishedFuncName.Clear();
        }

        /// <summary>
        /// 软件启动的统计
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GASystemReport(bool result)
        {
        }

        /// <summary>
        /// 硬件结果统计
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4PartitionInfo(bool enableTRIM)
        {
            // Only the two log lines are written and no event is sent, so enableTRIM appears only
            // in the log text.
            LocalLoger.LogInstance.Info($"Start Send GA4_P17_PartitionInfo {enableTRIM}");
            LocalLoger.LogInstance.Info($"End Send GA4_P17_PartitionInfo {enableTRIM}");
        }

        /// <summary>
        /// 外接盘List<DriveExternal外接盘列表大小>统计
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAExternalDiskInfos()
        {
            // Any exception from reading the disk list or from sending is caught and dropped, so a
            // failure here never reaches the caller and simply sends nothing.
            try
            {
                // Label code: 0 when no network drive is found (a null disk list also gives 0,
                // because the null-conditional yields null), 1 when the first network drive's
                // Length is at most 15, and 2 otherwise. For example, a first network drive with
                // Length 20 sends "2".
                var a = 0;
                if (Runtimes.Instance.ExternalSDKDiskItemsource?.FirstOrDefault(p => p.DriveType == DriveTypeEnum.DRIVE_NETWORK) == null)
                {
                    a = 0;
                }
                else if (Runtimes.Instance.ExternalSDKDiskItemsource?.FirstOrDefault(p => p.DriveType == DriveTypeEnum.DRIVE_NETWORK)?.Length
                        <= 15)
                {
                    a = 1;
                }
                else
                {
                    a = 2;
                }
                LocalLoger.LogInstance.Info($"Start Send ExternalDiskInfos {a}");
                _eventVM.TrackEvent(GACategory.BASE_SETTING.ToString(), GAction.BASE_ExternalDiskInfos.ToString(), a.ToString(), 0);
            }
            catch (Exception ex)
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GADiskSize(string label)
        {
            // Resets three pieces of per-scan state: GAHelper's filter keep info, the keep-scan
            // suffix and the once-only gates. After this, GA4Scan builds tags without a keep
            // suffix, and "CompletedRecovery" and "FinischScan" can fire again.
            GAHelper.ResetLastFilterKeepInfo();
            GaBizHelper.CurrentKeepScanTag = "";
            GaBizHelper.ResetFinishedRecoveryStatus();
        }

        /// <summary>
        /// 磁盘类型标签：硬盘磁盘(内置) hard disk (built-in),硬盘磁盘(可移动) hard disk (removable),硬盘磁盘(外部) hard disk (external),外置硬盘 external hard drive,U口闪存disk(可移动磁盘) USB flash disk (removable disk),存储卡 memory card,
        /// </summary>
        /// <param name="diskType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetGAFlag(this DiskType diskType)
        {
            // DiskType values without a case, such as Virtual, fall through the switch and yield
            // an empty string. Each listed case looks up a resource key through TranslationHelper
            // and passes the text to CommonHelper.FormatStringLower, so the flag is translated
            // text rather than a fixed code.
            var result = string.Empty;
            switch (diskType)
            {
                // InternalHealth and InternalWarning share one label, so disk health does not show
                // in this flag.
                case DiskType.InternalHealth:
                case DiskType.InternalWarning:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_DIAGNOSE_RESULT_INTERNAL_HARD_DISK"));
                    break;
                case DiskType.External:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_DIAGNOSE_RESULT_EXTERNAL_HARD_DISK"));
                    break;
                case DiskType.Removable:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_DIAGNOSE_RESULT_REMOVABLE_HARD_DISK"));
                    break;
                case DiskType.ExternalType:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_EXTERNAL_DISK"));
                    break;
                case DiskType.ExternalUSB:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_USB_DISK"));
                    break;
                case DiskType.ExternalSdCard:
                    result = CommonHelper.FormatStringLower(TranslationHelper.Instance.GetString("S_FILETYPE_MEMORY_CARD"));
                    break;
            }
            return result;
        }

        /// <summary>
        /// 当前选中的可扫描磁盘的类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDiskTypeGAFlag()
        {
            // Only the first selected partition counts. If the selection spans several disks, the
            // parent disk of the first partition decides the type.
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }
            var partition = partitions.First();
            var diskType = partition.ParentDisk.DiskInfo.DiskType;
            return diskType.GetGAFlag();
        }

        /// <summary>
        /// 扫描分区盘的位置
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDiskPositionGAFlag()
        {
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }
            var partition = partitions.First();
            // The null-conditionals make diskType nullable. A missing parent disk or disk info
            // matches none of the tests below and lands in "3".
            var diskType = partition.ParentDisk?.DiskInfo?.DiskType;
            // Codes: "2" for external, "1" for internal (healthy or warning), and "3" for
            // everything else, such as removable or USB disks.
            if (diskType == DiskType.External)
            {
                return "2";
            }
            else if (diskType == DiskType.InternalHealth || diskType == DiskType.InternalWarning)
            {
                return "1";
            }
            else
            {
                return "3";
            }
        }

        /// <summary>
        /// 扫描分区的文件系统类型
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileSystemGAFlag(DiskPartition partition)
        {
            // A null partition yields "" through the ?? fallback; otherwise the enum name of its
            // filesystem type is used.
            var fsType = partition?.FileSystemType.ToString() ?? "";
            // Empty names and the localized unknown-status text are returned unchanged. Any other
            // name, such as "NTFS", goes through CommonHelper.FormatStringLower.
            if (string.IsNullOrEmpty(fsType) || fsType == StringHelper.Instance.GetString("S_PARTITION_NORMAL_STATUS_UNKNOWN"))
            {

            }
            else
            {
                fsType = CommonHelper.FormatStringLower(fsType);
            }
            return fsType;
        }

        /// <summary>
        /// 扫描位置
        /// </summary>
        /// <param name="partition"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetScanPositionGAFlag(DiskPartition partition)
        {
            // Uses the same code scheme as GetDiskPositionGAFlag ("2" external, "1" internal, "3"
            // other). Here, however, partition, ParentDisk and DiskInfo must all be non-null, or a
            // NullReferenceException is thrown. The initial "1" is overwritten on every path.
            var position = "1";
            switch (partition.ParentDisk.DiskInfo.DiskType)
            {
                case DiskType.External:
                    position = "2";
                    break;
                case DiskType.InternalHealth:
                case DiskType.InternalWarning:
                    position = "1";
                    break;
                default:
                    position = "3";
                    break;
            }
            return position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GADiskInfos(bool loadSdkDiskSuccess)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void GADiskInfosImp()
        {

        }

        /// <summary>
        /// Ranks file categories by how many records they hold and returns the top maxFileTypeCount
        /// category names joined by split. Records are read only for the FolderTypes that
        /// CommonHelper.GetTreeViewTypeByFolderType returns for the view model's CurrentFolderType;
        /// other dictionary entries are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileTypesString(Dictionary<FolderType, Dictionary<string, FileInfoRecord>> categoryTypeFileRecords, int maxFileTypeCount = 10, string split = "_")
        {
            var result = string.Empty;
            var sortTypes = new List<FileTypeCount>();
            var categoryType = CommonHelper.GetTreeViewTypeByFolderType(AnyDataRecoveryViewModel.Instance.CurrentFolderType).ToArray();
            foreach (var item in categoryType)
            {
                if (categoryTypeFileRecords.ContainsKey(item))
                {
                    // Each record key becomes one FileTypeCount with count 1, and its constructor
                    // sorts the key into a localized category. The Where clause on the key picks
                    // out the same single entry that ContainsKey just found.
                    categoryTypeFileRecords.Where(i => item == i.Key).SelectMany(p => p.Value).ToList().ForEach(c =>
                    {
                        var file = new FileTypeCount(c.Key)
                        {
                            FileCount = 1
                        };
                        sortTypes.Add(file);
                    });
                }
            }
            sortTypes.Sort((a, b) => { return -(a.Compare(a, b)); });
            // Groups by category and sums the per-record counts, so each group becomes one
            // FileTypeCount whose FileType is the category name itself. For example, three picture
            // keys and one video key give two entries, with counts 3 and 1.
            var fileTypes = sortTypes.GroupBy(i => i.Category)
                .Select(i =>
                {
                    var fileType = new FileTypeCount(i.Key)
                    {
                        FileCount = i.Sum(p => p.FileCount)
                    };
                    return fileType;
                }).ToList();

            // Negating Compare sorts by FileCount in descending order, so the most frequent
            // category comes first.
            fileTypes.Sort((a, b) => { return -(a.Compare(a, b)); });

            // At most maxFileTypeCount entries are appended, each followed by split. TrimEnd()
            // with no arguments strips only white space, so the last separator stays: counts
            // picture 3 and video 1 give "<picture name>_<video name>_", and an empty input gives
            // "".
            if (fileTypes.Count <= maxFileTypeCount)
            {
                fileTypes.ForEach(i => result += i.FileType + split);
                result = result.TrimEnd();
            }
            else
            {
                for (var i = 0; i < maxFileTypeCount; i++)
                {
                    result += fileTypes[i].FileType + split;
                }
                result = result.TrimEnd();
            }
            return result;
        }

        /// <summary>
        /// 恢复的文件类型
        /// </summary>
        /// <param name="files"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileTypesString(List<DiskFile> files, int maxFileTypeCount = 10, string split = "_")
        {
            var result = string.Empty;

            // Paths are de-duplicated before their extensions are taken, so a path listed twice
            // counts once. Files without an extension add an empty extension, which is counted
            // like any other.
            var allFileTypes = files.Select(i => i.Path).Distinct().Select(i => System.IO.Path.GetExtension(i)).ToList();
            allFileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });
            // Each label has the form "<extension> <count>". The descending sort after this
            // compares the label text rather than the count, so the labels kept are those with the
            // greatest extension strings. For example, ".jpg 5", ".txt 1" and ".doc 2" are ordered
            // ".txt 1", ".jpg 5", ".doc 2".
            var fileTypes = allFileTypes.GroupBy(i => i).Select(i => $"{i.Key} {i.Count()}").ToList();
            fileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });

            // Same cut-off at maxFileTypeCount and same kept trailing separator as the category
            // overload.
            if (fileTypes.Count <= maxFileTypeCount)
            {
                fileTypes.ForEach(i => result += i + split);
                result = result.TrimEnd();
            }
            else
            {
                for (var i = 0; i < maxFileTypeCount; i++)
                {
                    result += fileTypes[i] + split;
                }
                result = result.TrimEnd();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileTypesString(List<FileInfo> files, int maxFileTypeCount = 10, string split = "_")
        {
            var result = string.Empty;

            // Same steps as the DiskFile overload, keyed by FileInfo.FullName, so two FileInfo
            // objects for the same path count once.
            var allFileTypes = files.Select(i => i.FullName).Distinct().Select(i => System.IO.Path.GetExtension(i)).ToList();
            allFileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });
            var fileTypes = allFileTypes.GroupBy(i => i).Select(i => $"{i.Key} {i.Count()}").ToList();
            fileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });

            if (fileTypes.Count <= maxFileTypeCount)
            {
                fileTypes.ForEach(i => result += i + split);
                result = result.TrimEnd();
            }
            else
            {
                for (var i = 0; i < maxFileTypeCount; i++)
                {
                    result += fileTypes[i] + split;
                }
                result = result.TrimEnd();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileTypesString(List<string> files, int maxFileTypeCount = 10, string split = "_")
        {
            var result = string.Empty;

            // Here the strings themselves are the paths; Distinct drops repeated paths before
            // extensions are counted.
            var allFileTypes = files.Distinct().Select(i => System.IO.Path.GetExtension(i)).ToList();
            allFileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });
            var fileTypes = allFileTypes.GroupBy(i => i).Select(i => $"{i.Key} {i.Count()}").ToList();
            fileTypes.Sort((a, b) => { return -(a.CompareTo(b)); });

            if (fileTypes.Count <= maxFileTypeCount)
            {
                fileTypes.ForEach(i => result += i + split);
                result = result.TrimEnd();
            }
            else
            {
                for (var i = 0; i < maxFileTypeCount; i++)
                {
                    result += fileTypes[i] + split;
                }
                result = result.TrimEnd();
            }
            return result;
        }

        /// <summary>
        /// 恢复的文件的存储路径是否与文件类型关联
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GARecoveryAssociationInfo(Dictionary<FolderType, Dictionary<string, FileInfoRecord>> categoryFiles)
        {
            var fileTypeAssociation = 1;
            // Distinct extensions of every record key across all categories.
            var allFolderTypes = categoryFiles.Values.SelectMany(i => i.Select(j => j.Key)).Select(i => System.IO.Path.GetExtension(i)).Distinct().ToList();

            // Codes: with association folders on, 1 when the recovery folder's file count equals
            // the number of distinct extensions and 2 otherwise; with them off, 3 for
            // recover-to-self and 4 for everything else.
            if (RecoveryOptions.Instance.IsAssociationFolder)
            {
                var snapshotPath = RecoveryOptions.Instance.RecoveryPath;
                // A one-character recovery path is treated as a drive letter, so "D" becomes "D:\"
                // before the folder is listed.
                if (snapshotPath.Length == 1)
                {
                    snapshotPath = $"{snapshotPath}:\\";
                }
                // DirectoryInfo.GetFiles without a search option lists only files directly in that
                // folder, and it throws if the folder does not exist.
                var fileCount = new DirectoryInfo(snapshotPath).GetFiles().Count();
                fileTypeAssociation = fileCount == allFolderTypes.Count ? 1 : 2;
            }
            else
            {
                if (RecoveryOptions.Instance.IsRecoverySelf)
                {
                    fileTypeAssociation = 3;
                }
                else
                {
                    fileTypeAssociation = 4;
                }
            }
        }

        /// <summary>
        /// 文件恢复的大小和数量
        /// </summary>
        /// <param name="recoveryinfos"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GaUserRecoveryFlies(RecoveryInfos recoveryinfos)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ClickRecover(List<DiskFile> files, string source)
        {
            files = files ?? new List<DiskFile>();
            // The label is the source string alone.
            _eventVM.TrackEvent(GACategory.CLICK_RECOVER.ToString(), GAction.CLICK_RECOVER.ToString(), source);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4RecoverResult(RecoveredFilesResult result, List<DiskFile> files, double elasped)
        {
            GaBizHelper.SendRecoverEvent(result, files, elasped);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4PreviewResult(PreviewDiskFile file, string error)
        {
            // The label is "Faild" when the file is null or the error is non-empty, and "True"
            // otherwise. A null file counts as a failure even when the error is empty, and reports
            // have to match these exact strings.
            var result = "True";
            if (file == null || !string.IsNullOrEmpty(error))
            {
                result = "Faild";
            }
            _eventVM.TrackEvent(GACategory.PREVIEW_RESULT.ToString(), GAction.PREVIEW_RESULT.ToString(), result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4PreviewRepair(bool result, string error, PreviewDiskFile file)
        {
            // Only successes are tracked, which needs result true and an empty error, and the
            // label is then "True". Failures send nothing.
            var bSuccess = result && string.IsNullOrEmpty(error);
            if (bSuccess)
            {
                _eventVM.TrackEvent(GACategory.PREVIEW_RESULT_REPAIR.ToString(),
                    GAction.PREVIEW_RESULT_REPAIR.ToString(), bSuccess.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4RightMenuClick(string menu, object obj)
        {
            // Menu keys map to codes 1 to 8. The three open variants share 1, and an unknown key
            // keeps the default 1, so it cannot be told apart from an open. Keys are matched
            // exactly and case-sensitively, including "opent_save_window".
            int flag = 1;
            switch (menu)
            {
                case "open":
                case "open_latest_version":
                case "open_window":
                    flag = 1;
                    break;
                case "opent_save_window":
                    flag = 2;
                    break;
                case "preview":
                    flag = 3;
                    break;
                case "delete":
                    flag = 4;
                    break;
                case "copy":
                    flag = 5;
                    break;
                case "save_path":
                    flag = 6;
                    break;
                case "delete_last_version":
                    flag = 7;
                    break;
                case "all_version":
                    flag = 8;
                    break;
            }
            _eventVM.TrackEvent(GACategory.RECOVERY_INTERACTIVE.ToString(), GAction.RECOVERY_FileOpeartion.ToString(), flag.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GaRegisteredUserStartRecovery(RecoveryInfos recoveryinfos)
        {
            _eventVM.TrackEvent(GACategory.BASE_REGISTER_FINSIH.ToString(), GAction.REGISTER_RegisteredUserStartRecovery.ToString(), "Finish Register");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GARecoveryClick(RecoveryInfos recoveryinfos)
        {
            var tag = $"{GaBizHelper.GetRecoverPath(recoveryinfos)}_f={GaBizHelper.GetFileTypesString(recoveryinfos.Files)}";
            _eventVM.TrackEvent(GACategory.RECOVERY_DATA_RECOVERY.ToString(), GAction.RECOVERY_RecoveryClick.ToString(), tag);
            OurPurchaseAppHelper.GA.GA4ClickNormalRecovery(GaBizHelper.GetScanType(), GaBizHelper.GetScanCoreFuncName());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetRecoverPath(RecoveryInfos recoveryInfos)
        {
            // The path comes from RecoveryOptions.Instance.RecoveryPath and takes one of three
            // shapes. A single drive letter "D" is returned as it is. A path ending in a
            // backslash, such as "D:\", loses its trailing backslashes and gives "D:". Any other
            // longer path keeps only its root and last segment, so "D:\a\Out" gives "D:\_Out".
            var recoveryPath = RecoveryOptions.Instance.RecoveryPath;
            if (recoveryPath.Length > 1 && !recoveryPath.EndsWith(@"\"))
            {
                return $"{Path.GetPathRoot(recoveryPath)}_{Path.GetFileName(recoveryPath).TrimEnd('\\')}";
            }
            return recoveryPath.TrimEnd('\\');

        }

        /// <summary>
        /// 使用-注册用户完成恢复
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GaRegisteredUserFinishRecovery(RecoveryInfos recoveryinfos, bool beenStopped)
        {
            // Adds up Size over the selected files; a null or empty list leaves the total at 0.
            long size = 0;
            if (recoveryinfos.Files != null && recoveryinfos.Files.Count > 0)
            {
                foreach (var item in recoveryinfos.Files)
                {
                    size += item.Size;
                }
            }

            // Only a FINISHED status reports anything. The gate below lets the pair of events fire
            // once until ResetFinishedRecoveryStatus runs, even if later recoveries call this
            // again.
            if (recoveryinfos.Status == Status.FINISHED)
            {
                Action act = () =>
                {
                    _eventVM.TrackEvent(GACategory.RECOVERY_DATA_RECOVERY.ToString(), "CompletedRecovery", GetAverageSizeType((double)size, false));
                    // The P60 event receives the selected count and size alongside the recovered
                    // count and size, all as doubles.
                    Send_GA4_P60_FinishRecovery((double)recoveryinfos.Files.Count, (double)size, (double)recoveryinfos.RecoveredCount, (double)recoveryinfos.RecoveredSize);
                };
                // The name is added before act runs, so if act throws, the gate stays set and the
                // events are not retried.
                if (!FinishedFuncName.Contains("CompletedRecovery"))
                {
                    FinishedFuncName.Add("CompletedRecovery");
                    act();
                }

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GaRecoveryWay(double selectedFileCount, double selectedFileSize, double recoveredFileCount, double recoveredFileSize)
        {
            // The label joins the four numbers with underscores using default double formatting,
            // so 3, 1024, 3 and 1024.5 give "3_1024_3_1024.5".
            _eventVM.TrackEvent(GACategory.RECOVERY_DATA_RECOVERY.ToString(), "CompletedRecovery",
                $"{selectedFileCount}_{selectedFileSize}_{recoveredFileCount}_{recoveredFileSize}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GARecoverOutputError(bool isCancel, bool isDisplayLost, bool isScanPartition, bool isError)
        {
            // The reference drive is the first connected disk item that is not a CD-ROM, remote or
            // removable drive.
            var allDisk = Runtimes.Instance.ExternalSDKDiskItemsource.ToList();
            var data = allDisk.FirstOrDefault(i => i.IsConnected && i.DriveType != DriveTypeEnum.DRIVE_CDROM && i.DriveType !=
                                                   DriveTypeEnum.DRIVE_REMOTE && i.DriveType != DriveTypeEnum.DRIVE_REMOVABLE);

            // Flags are tested in priority order and the first true one wins: cancel 1, display
            // lost 2, partition scan 3. Without an error, the code is 4 when Path.GetPathRoot of
            // the recovery path equals the reference drive's Name exactly, and 5 otherwise. With
            // an error it is 6.
            var type = 0;
            if (isCancel)
            {
                type = 1;
            }
            else if (isDisplayLost)
            {
                type = 2;
            }
            else if (isScanPartition)
            {
                type = 3;
            }
            else if (!isError)
            {
                var path = RecoveryOptions.Instance.RecoveryPath;
                if (path != null && (data != null && data.Name == Path.GetPathRoot(path)))
                {
                    type = 4;
                }
                else
                {
                    type = 5;
                }
            }
            else
            {
                type = 6;
            }
            _eventVM.TrackEvent(GACategory.RECOVERY_DATA_RECOVERY.ToString(), GAction.RECOVERY_Output.ToString(), type.ToString());

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4Scan(bool isStart, bool isDeepScan, bool isCombinScan, int? scanResult)
        {
            FirebaseHelper.StartDiscSupport();
            // The tag is "<scan type>_<scan state>_<fs flag>", plus "_<keep tag>" when one is set.
            // A plain successful NTFS scan with no keep tag gives
            // "BASE_CurrentScan_SCAN_SUCCESS_1". GetScanState needs a selected partition. Start
            // and finish use different categories but the same action.
            var str = CurrentKeepScanTag;
            if (CurrentKeepScanTag != "")
            {
                str = "_" + CurrentKeepScanTag;
            }
            var tag = $"{GetScanType()}_{GetScanState()}_{GetFileSystemFlag()}{str}";
            _eventVM.TrackEvent(isStart ? GACategory.BASE_SCAN_START.ToString() : GACategory.BASE_SCAN_FINISH.ToString(), GAction.BASE_Scan.ToString(), tag);

            // Start handling and result handling are independent, so a call with isStart true and
            // a scanResult reports both. Neither flag means a partition scan, and isCombinScan
            // overrides isDeepScan.
            if (isStart)
            {
                if (!isDeepScan && !isCombinScan)
                {
                    GaBizHelper.GA4StartPartitionScanStatus();
                }
                else
                {
                    if (!isCombinScan)
                    {
                        if (isDeepScan)
                        {
                            GaBizHelper.GAStartDeepScanStatus(false);
                        }
                    }
                    else
                    {
                        GaBizHelper.GA4StartCombinScanStatus(false);
                    }
                }

            }

            // When there is a result, a partition scan casts the int to ScanResult for its end
            // status. Deep and combined scans call their start-status methods again with true, and
            // only the combined kind also sends "scan_finish" through
            // OurPurchaseAppHelper.GA.GA4Process.
            if (scanResult.HasValue)
            {
                if (!isDeepScan && !isCombinScan)
                {
                    GaBizHelper.GA4EndPartitionScanStatus((DataRecoveryParser.Enums.ScanResult)scanResult);
                }
                else
                {
                    if (!isCombinScan)
                    {
                        if (isDeepScan)
                        {
                            GaBizHelper.GAStartDeepScanStatus(true);
                        }
                    }
                    else
                    {
                        GaBizHelper.GA4StartCombinScanStatus(true);
                        OurPurchaseAppHelper.GA.GA4Process("scan_finish", GetScanType(), GetScanCoreFuncName());
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ScanStatus(bool isStart, int? scanResult)
        {
            // A partition-only version of GA4Scan's status part. A finish call without a
            // scanResult sends nothing.
            if (isStart)
            {
                GaBizHelper.GA4StartPartitionScanStatus();
            }
            else
            {
                if (scanResult.HasValue)
                {
                    GaBizHelper.GA4EndPartitionScanStatus((DataRecoveryParser.Enums.ScanResult)scanResult);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAStartPartitionScan()
        {
            // GA4Scan with isStart true and no result sends the start-scan event and the partition
            // start status. The event after it sends the filesystem flag again, under the
            // delta-scan action.
            GaBizHelper.GA4Scan(true, false, false, null);

            _eventVM.TrackEvent(GACategory.BASE_SCAN_START.ToString(), GAction.BASE_DeltaDataScan.ToString(), GetFileSystemFlag());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAScanCrash()
        {
            // The label is "Crash after" followed directly by available physical memory in whole
            // megabytes, using integer division: 536870912 bytes gives "Crash after512".
            _eventVM.TrackEvent(GACategory.BASE_SCAN_EXCEPTION.ToString(), GAction.BASE_Scan.ToString(),
                "Crash after" + MemoryHelper.GetUsedMemroy().MemoryStatusEx.ullAvailPhys / (1024 * 1024));
        }

        /// <summary>
        /// Flow actions that GetScanCoreFuncName reduces to GACoreFuncName.Scan. BASE_DeepScan and
        /// BASE_MERGERESULTS are handled separately and are not in this list.
        /// </summary>
        private static readonly List<GAction> GetGAActiveCoreFuncName = new List<GAction>
        {
            GAction.BASE_Scan,
            GAction.BASE_DeltaDataScan,
            GAction.BASE_ExtremlyDeepScan,
            GAction.BASE_ExtremlyDeepScanSelected,
            GAction.BASE_ExtremlyDeepScanByPartitions,
            GAction.BASE_ScanByPartitions,
            GAction.BASE_RAWScan,
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileSystemFlag()
        {
            // Codes: "1" for NTFS or BitLocker, "2" for FAT32, "3" for FAT12 or FAT16. Any other
            // filesystem keeps the default "1" and so is reported like NTFS. An empty selection
            // gives "".
            var subFlag = "1";
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }

            var partition = partitions.First();
            if (partition.FileSystemType == FileSystemType.NTFS
            || partition.FileSystemType == FileSystemType.BitLocker)
            {
                subFlag = "1";
            }
            else if (partition.FileSystemType == FileSystemType.FAT32)
            {
                subFlag = "2";
            }
            else if (partition.FileSystemType == FileSystemType.FAT12
                || partition.FileSystemType == FileSystemType.FAT16)
            {
                subFlag = "3";
            }
            return subFlag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GACoreFuncName GetScanCoreFuncName()
        {
            // Reads GAHelper.HistroyScanActionBeforeDetail. Actions in the list above give Scan,
            // BASE_DeepScan gives DeepScan and BASE_MERGERESULTS gives MergeResults. Any other
            // action stays BuildInQuitFuncGroup.
            var result = GACoreFuncName.BuildInQuitFuncGroup;
            if (GetGAActiveCoreFuncName.Contains(GAHelper.HistroyScanActionBeforeDetail))
            {
                result = GACoreFuncName.Scan;
            }
            else if (GAHelper.HistroyScanActionBeforeDetail == GAction.BASE_DeepScan)
            {
                result = GACoreFuncName.DeepScan;
            }
            else if (GAHelper.HistroyScanActionBeforeDetail == GAction.BASE_MERGERESULTS)
            {
                result = GACoreFuncName.MergeResults;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GACoreFuncName GetBuyCoreFuncName()
        {
            // Same result as GetScanCoreFuncName, except that the BuildInQuitFuncGroup fallback is
            // reported as None.
            var coreFuncName = GaBizHelper.GetScanCoreFuncName();
            if (coreFuncName == GACoreFuncName.BuildInQuitFuncGroup)
            {
                coreFuncName = GACoreFuncName.None;
            }
            return coreFuncName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileSystem()
        {
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }

            var partition = partitions.First();
            // Ordinal 5 is resolved through its filesystem feature flags: NTFS gives "1", FAT32
            // gives "2", anything else gives "6". Every other ordinal is reported as ordinal plus
            // one, so ordinal 0 gives "1" and ordinal 2 gives "3". These codes differ from
            // GetFileSystemFlag's.
            var type = (int)partition.FileSystemType;
            if (type == 5)
            {
                //其他的bit没有映射上
                var result = 0;
                var a = partition.FileSystemType.GetFileSystemFeature();
                if (a.HasFlag(FileSystemFeature.NTFS))
                {
                    result = 1;
                }
                else if (a.HasFlag(FileSystemFeature.FAT32))
                {
                    result = 2;
                }
                else
                {
                    result = 6;
                }
                return result.ToString();
            }
            else
            {
                type = type + 1;
            }
            return type.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDeviceConnect()
        {
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }
            // "1" only when IsConnected compares equal to true; any other value gives "2".
            return partitions.First().ParentDisk.DiskInfo.IsConnected == true ? "1" : "2";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDeviceType()
        {
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }
            // Codes: external "1", internal "5", virtual "11". Other disk types are narrowed by
            // the interface device type to "2" through "10". An unmatched device type keeps the
            // default "11", the same code as a virtual disk.
            string label = "11";
            switch (partitions.First().ParentDisk.DiskInfo.DiskType)
            {
                case DiskType.External:
                    label = "1";
                    break;
                case DiskType.InternalHealth:
                case DiskType.InternalWarning:
                    label = "5";
                    break;
                case DiskType.Virtual:
                    label = "11";
                    break;
                default:
                    switch (partitions.First().ParentDisk.DiskInfo.Interface.DeviceType)
                    {
                        case Platform.Storage.DeviceType.USBDisk:
                            label = "2";
                            break;
                        case Platform.Storage.DeviceType.HardDisk:
                            label = "3";
                            break;
                        case Platform.Storage.DeviceType.ExternalHardDisk:
                            label = "4";
                            break;
                        case Platform.Storage.DeviceType.MemoryCard:
                            label = "6";
                            break;
                        case Platform.Storage.DeviceType.OntheDisk:
                            label = "7";
                            break;
                        case Platform.Storage.DeviceType.VHD:
                            label = "8";
                            break;
                        case Platform.Storage.DeviceType.Raid0:
                            label = "9";
                            break;
                        case Platform.Storage.DeviceType.RaidAll:
                            label = "10";
                            break;
                    }
                    break;
            }

            return label;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPartitionState()
        {
            var partitions = AllPartitions.Instance.SelectDiskPartitions;
            if (partitions == null || partitions.Count <= 0)
            {
                return "";
            }

            // Active, access-denied, about-full and not-formatted partitions share "1", deleted
            // gives "2" and lost gives "3". Any other state keeps the default "1".
            var result = 1;
            var partition = partitions.First();
            switch (partition.PartState)
            {
                case PartitionState.Active:
                case PartitionState.AccessDenied:
                case PartitionState.AboutFull:
                case PartitionState.NotFomatted:
                    result = 1;
                    break;
                case PartitionState.Deleted:
                    result = 2;
                    break;
                case PartitionState.Lost:
                    result = 3;
                    break;
            }

            return result.ToString();
        }

        //扫描性质 主扫描  二次扫描 合并扫描
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetScanType()
        {
            // Reduces the history action to three values: BASE_DeepScan stays as it is,
            // BASE_MERGERESULTS becomes BASE_CombinScan, and everything else becomes
            // BASE_CurrentScan. The enum name is returned, for example "BASE_CombinScan".
            var result = GAHelper.HistroyScanActionBeforeDetail;
            if (result != GAction.BASE_DeepScan && result != GAction.BASE_MERGERESULTS)
            {
                result = GAction.BASE_CurrentScan;
            }
            else if (result == GAction.BASE_MERGERESULTS)
            {
                result = GAction.BASE_CombinScan;
            }
            else
            {
                result = GAction.BASE_DeepScan;
            }
            return result.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetScanState()//扫描成功 扫描失败 扫描中止 扫描未开始
        {
            // Needs at least one selected partition, because First throws on a null or empty list.
            var scanStatus = AllPartitions.Instance.SelectDiskPartitions.First().ScanStatus;
            // Three failure statuses give "SCAN_FAIL", while success, not-scanned and suspended
            // each have their own label. Every other status, including the other Failed_ and
            // Successful_ variants, falls to "SCAN_STOP"; for example, Successful_NoFoundFiles
            // gives "SCAN_STOP".
            var result = "SCAN_FAIL";
            switch (scanStatus)
            {
                case Models.ScanStatus.Failed_DiskAccessFailure:
                case Models.ScanStatus.Failed_NoFoundFiles:
                case Models.ScanStatus.Failed:
                    result = "SCAN_FAIL";
                    break;
                case Models.ScanStatus.Successful:
                    result = "SCAN_SUCCESS";
                    break;
                case Models.ScanStatus.NotScan:
                    result = "SCAN_NEED";
                    break;
                case Models.ScanStatus.SuspendedPartition:
                    result = "SCAN_Paused";
                    break;
                default:
                    result = "SCAN_STOP";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 点击"时间过滤/右下角扫描"
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4TriggerBuy(BuyDialogType buyDialog, GACoreFuncName? funcName,
            string label)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4GoToBuy(URLType urlType, GACoreFuncName? funcName,
            string label)
        {
            // Returns before sending when IsFree is true, so only the non-free case reaches the
            // P22 go-to-buy event.
            if (IsFree)
            {
                return;
            }
            _firebaseAnalManager.Send_GA4_P22_GoToBuy(urlType, funcName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ClickExit(string label)
        {
            _eventVM.TrackEvent(GACategory.CLICK_BUY_EXIT.ToString(),
                GAction.CLICK_BUY_EXIT.ToString(), label, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPreciseFindFlag()
        {
            if (MergeResultsHelper.BUsePreciseSearch)
            {
                return "1";
            }
            return "2";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMemoryStatusFlag()
        {
            return MemoryHelper.GetUsedMemroy().ToString();
        }

        private static readonly List<string> ReportedLabels = new List<string>();
        private static readonly List<GAction> ReportedActions = new List<GAction>();
        private static readonly List<string> ExcludedArchiveTypes = new List<string>();

        private static int m_scanReportLimit = 3;
        private static int m_UserManualStopRaScanCount = 0;
        private static int m_deepScanCount = 0;
        private static int m_combinScanCount = 0;
        private static int m_partitionScanCount = 0;
        private static int m_suspendScanCount = 0;
        private static int m_recoverCount = 0;
        private static int m_previewCount = 0;
        private static int m_filterCount = 0;

        /// <summary>
        /// Clear blanks its values but keeps its keys.
        /// </summary>
        private static readonly Dictionary<string, string> GaLabels = new Dictionary<string, string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetStartScanTag()
        {
            // Unlike GA4Scan, this always writes a separator before the suffix. With no keep tag
            // the result is "<fs flag>_", and with keep tag "abc" it is "1__abc".
            var str = GaBizHelper.CurrentKeepScanTag;
            if (GaBizHelper.CurrentKeepScanTag != "")
            {
                str = "_" + GaBizHelper.CurrentKeepScanTag;
            }
            var tag = $"{GetFileSystemFlag()}_{str}";
            return tag;
        }

        /// <summary>
        /// 扫描总数文件夹数量，磁盘数量和总文件数量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAFinishScanAllFileCountAndSize(bool isDeepScan, long allFileCount, long allFileSize, long elapsedMilliseconds, double currentProgressValue)
        {
            // The category summary event goes out once per gate cycle, but the P21 event below is
            // sent on every call.
            if (!FinishedFuncName.Contains("FinischScan"))
            {
                FinishedFuncName.Add("FinischScan");
                // allFileSize / (1024 * 1024) is integer division done before the cast, so the
                // size is cut to whole megabytes: 1572864 bytes gives 1, while P21 receives the
                // exact 1.5.
                _eventVM.TrackEvent(GACategory.BASE_SCAN_FINISH.ToString(), GAction.BASE_ScanStartFinish.ToString(), CommonHelper.GetAverageSizeType((double)(allFileSize / (1024 * 1024))));
            }
            // P21 receives the action name (DEEPSCAN when isDeepScan is true, BASE_MERGERESULTS
            // otherwise), then the count, the size in megabytes and the elapsed minutes, all as
            // doubles. For example, 90000 ms becomes 1.5.
            Send_GA4_P21_FinishScanAllFileCountAndSize(isDeepScan ? GAction.DEEPSCAN.ToString() : GAction.BASE_MERGERESULTS.ToString(), (double)allFileCount, (double)allFileSize / (1024 * 1024), (double)elapsedMilliseconds / (1000 * 60), currentProgressValue);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetScanResultFullType()
        {
            // Returns the name of each status listed here. Statuses not listed, such as Failed or
            // Faild_UserStop, give "Unknown Reason". First throws when no partition is selected.
            var scanStatus = AllPartitions.Instance.SelectDiskPartitions.First().ScanStatus;
            if (scanStatus == Models.ScanStatus.Successful)
                return "Successful";
            else if (scanStatus == Models.ScanStatus.Successful_NoNeedToLoad)
                return "Successful_NoNeedToLoad";
            else if (scanStatus == Models.ScanStatus.Failed_NoFoundFiles)
                return "Failed_NoFoundFiles";
            else if (scanStatus == Models.ScanStatus.Successful_NoFoundFiles)
                return "Successful_NoFoundFiles";
            else if (scanStatus == Models.ScanStatus.Failed_DiskAccessFailure)
                return "Failed_DiskAccessFailure";
            else if (scanStatus == Models.ScanStatus.Failed_Others)
                return "Failed_Others";
            else if (scanStatus == Models.ScanStatus.Failed_InvalidDiskGet)
                return "Failed_InvalidDiskGet";
            else if (scanStatus == Models.ScanStatus.Failed_NoSpaceToSaveTempFile)
                return "Failed_NoSpaceToSaveTempFile";
            else if (scanStatus == Models.ScanStatus.Failed_OnlyFindTextFiles)
                return "Failed_OnlyFindTextFiles";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterScanFailed)
                return "Failed_OfflineClusterScanFailed";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterOver85Percent)
                return "Failed_OfflineClusterOver85Percent";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterOver95Percent)
                return "Failed_OfflineClusterOver95Percent";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterCanUseQuickscan)
                return "Failed_OfflineClusterCanUseQuickscan";
            else if (scanStatus == Models.ScanStatus.Failed_NoOfflineCacheData)
                return "Failed_NoOfflineCacheData";
            else if (scanStatus == Models.ScanStatus.SuspendedPartition)
                return "SuspendedPartition";
            else if (scanStatus == Models.ScanStatus.None)
                return "None";
            else
                return "Unknown Reason";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetScanResultType()
        {
            // Same mapping as GetScanResultFullType, except that Successful_NoNeedToLoad and
            // Failed_Others are not listed here and so report "Unknown Reason".
            var scanStatus = AllPartitions.Instance.SelectDiskPartitions.First().ScanStatus;
            if (scanStatus == Models.ScanStatus.Successful)
                return "Successful";
            else if (scanStatus == Models.ScanStatus.Successful_NoFoundFiles)
                return "Successful_NoFoundFiles";
            else if (scanStatus == Models.ScanStatus.SuspendedPartition)
                return "SuspendedPartition";
            else if (scanStatus == Models.ScanStatus.None)
                return "None";
            else if (scanStatus == Models.ScanStatus.Failed_DiskAccessFailure)
                return "Failed_DiskAccessFailure";
            else if (scanStatus == Models.ScanStatus.Failed_InvalidDiskGet)
                return "Failed_InvalidDiskGet";
            else if (scanStatus == Models.ScanStatus.Failed_NoFoundFiles)
                return "Failed_NoFoundFiles";
            else if (scanStatus == Models.ScanStatus.Failed_NoSpaceToSaveTempFile)
                return "Failed_NoSpaceToSaveTempFile";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterCanUseQuickscan)
                return "Failed_OfflineClusterCanUseQuickscan";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterOver85Percent)
                return "Failed_OfflineClusterOver85Percent";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterOver95Percent)
                return "Failed_OfflineClusterOver95Percent";
            else if (scanStatus == Models.ScanStatus.Failed_OnlyFindTextFiles)
                return "Failed_OnlyFindTextFiles";
            else if (scanStatus == Models.ScanStatus.Failed_OfflineClusterScanFailed)
                return "Failed_OfflineClusterScanFailed";
            else if (scanStatus == Models.ScanStatus.Failed_NoOfflineCacheData)
                return "Failed_NoOfflineCacheData";
            else
                return "Unknown Reason";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAllDiskFileSystemFlag(DiskPartition partition)
        {
            // Feature flags are tested in order, so NTFS wins over FAT32 and FAT32 wins over the
            // third test. When none is set, the enum name is returned.
            var a = partition.FileSystemType.GetFileSystemFeature();
            if (a.HasFlag(FileSystemFeature.NTFS))
            {
                return "NTFS";
            }
            else if (a.HasFlag(FileSystemFeature.FAT32))
            {
                return "FAT32";
            }
            else if (a.HasFlag(FileSystemFeature.FAT16))
            {
                return "exFAT";
            }
            return partition.FileSystemType.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAverageSizeType(double size, bool bGB)
        {
            var result = "";
            if (bGB)
            {
                // In this branch the size is divided by 1024 and split into buckets of width 60
                // (300 / 5). The label lists every number from 1 up to the bucket count plus one,
                // capped at 11. For example, 61440 gives 60, then ceil(1) + 1 = 2, so "1_2"; 0
                // gives "1"; and 600000 reaches the cap of 11.
                var silderCount = 5;
                double delta = (double)300 / (double)silderCount;
                int count = (int)Math.Ceiling((size / 1024) / delta) + 1;
                if (count > 11)
                {
                    count = 11;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i == count)
                    {
                        result += $"{i}_";
                    }
                    else
                    {
                        result += $"{i}_";
                    }
                }
                result = result.TrimEnd('_');
            }
            else
            {
                var silderCount = 5;
                double delta = (double)size / (double)silderCount;
                int count = (int)Math.Ceiling(size / delta) + 1;
                if (count > 11)
                {
                    count = 11;
                }
                for (int i = 1; i <= count; i++)
                {
                    if (i == count)
                    {
                        result += $"{i}_";
                    }
                    else
                    {
                        result += $"{i}_";
                    }
                }
                result = result.TrimEnd('_');
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAOperationScanButton(bool isDeepScan, ScanStatus status)
        {
            // Only these four end statuses send an event. A deep scan reports BASE_RE_Deep and any
            // other scan reports BASE_RE_DeltaDeepScan, both under the deep-scan-button category.
            if (isDeepScan)
            {
                if (status == AnyDataRecovery.Models.ScanStatus.Successful || status == Models.ScanStatus.Failed || status == Models.ScanStatus.Faild_BadSectors || status == Models.ScanStatus.Faild_UserStop)
                {
                    _eventVM.TrackEvent(GACategory.BASE_DEEP_SCAN_BUTTON.ToString(), GAction.BASE_RE_Deep.ToString());
                }
            }
            else
            {
                if (status == Models.ScanStatus.Successful || status == Models.ScanStatus.Failed || status == Models.ScanStatus.Faild_BadSectors || status == Models.ScanStatus.Faild_UserStop)
                {
                    _eventVM.TrackEvent(GACategory.BASE_DEEP_SCAN_BUTTON.ToString(), GAction.BASE_RE_DeltaDeepScan.ToString());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAViewScanResult(bool isViewDeepScan)
        {
            // Sends only when viewing a deep scan whose first selected partition succeeded, with
            // the fixed label "1".
            string strLabel = "1";
            if (isViewDeepScan)
            {
                if (AllPartitions.Instance.SelectDiskPartitions.FirstOrDefault().ScanStatus == AnyDataRecovery.Models.ScanStatus.Successful)
                {
                    _eventVM.TrackEvent(GACategory.BASE_DEEP_SCAN_BUTTON.ToString(), GAction.BASE_VIEW_RESULTS.ToString(), strLabel);
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ReturnAlert(bool result)
        {
            _eventVM.TrackEvent(GACategory.BASE_RETURN_ALERT.ToString(), GAction.BASE_RETURN_ALERT.ToString(), result ? "1" : "2", 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ExitAppAlert(bool result)
        {
            _eventVM.TrackEvent(GACategory.BASE_QUIT_ALERT.ToString(), GAction.BASE_QUIT_ALERT.ToString(), result ? "1" : "2", 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GATreeViewHelp(FrameworkElement element)
        {
            // The element is cast directly to Image, so any other element type throws
            // InvalidCastException. Each parent test returns as soon as the chain Border,
            // TishitBorder, PopBorderControl, TreeViewItem breaks.
            if (!(((Image)element).Parent is Border border)) return;
            if (!(border.Parent is TishitBorder tishitBorder)) return;
            if (!(tishitBorder.Parent is PopBorderControl popBorderControl)) return;
            if (!(popBorderControl.Parent is TreeViewItem treeViewItem)) return;

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ResetLastFilterKeepInfo()
        {
            GAHelper.ResetLastFilterKeepInfo();
        }

        /// <summary>
        ///  筛选-应用-执行情况
        ///  筛选方式可多选，混合时用连接符连接
        ///针对文件类型：Picture - 图片；Video - 视频；Audio - 音频；Document - 文档；Executabled - 可执行文件；System - 系统文件；Link - 快捷方式；Settings - 程序配置；
        ///针对文件大小：0-51200 KB   ；51200 KB+ 等
        ///针对修改时间：Within a(n) hour 1小时内； Within a day 1天内；Within a week 1周内；Within a month 1月内；Within a year 1年内；Over a year 一年以上；
        ///[key]-[value]表达共性文件或参数下的筛选方式；
        /// </summary>
        /// <param name="fileTypes"></param>
        /// <param name="fileSizes"></param>
        /// <param name="modifiedTimes"></param>
        /// <param name="filterFileSize"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAFilterExcuteStatus(List<FileTypeFilter> fileTypes, List<FileSizeFilter> fileSizes, List<DateTimeFilter> modifiedTimes, List<List<TagFilter>> tagFilters, long filterFileCount, double filterFileSize, bool isFirstCurPageFilter = false)
        {
            // Applying a filter re-arms the once-only completion events, so a recovery after this
            // filter can report completion again.
            GaBizHelper.ResetFinishedRecoveryStatus();

            var filesTypeStr = string.Empty;
            var fileSizesStr = string.Empty;
            var modifiedTimesStr = string.Empty;
            var tagFilterStr = string.Empty;
            if (fileTypes != null)
            {
                // Empty params are dropped, and the rest are sorted in descending order and
                // counted into "Key:count" parts joined by "-". The file-type part is prefixed
                // with GAHelper.ContinuePifyStartLabel and "|", so it is non-empty whenever
                // fileTypes is not null, even with no params. For example, "Video", "Picture",
                // "Picture" give "<label>|Video:1-Picture:2".
                var allFileTypes = fileTypes.Where(p => !string.IsNullOrEmpty(p.Param)).Select(i => i.Param).ToList();
                allFileTypes.Sort(((a, b) => { return -(a.CompareTo(b)); }));
                var continueFlag = $@"{GAHelper.ContinuePifyStartLabel}|";
                var filesTypes = allFileTypes.GroupBy(i => i).Select(i => $"{i.Key}:{i.Count()}");
                filesTypeStr = continueFlag + string.Join("-", filesTypes.ToList());
            }
            if (fileSizes != null)
            {
                // Sizes, and times below, follow the same steps without a prefix, so each stays
                // empty when none of its params is set.
                var allFileSizes = fileSizes.Where(p => !string.IsNullOrEmpty(p.Param)).Select(i => i.Param).ToList();
                allFileSizes.Sort(((a, b) => { return -(a.CompareTo(b)); }));
                var filesSizes = allFileSizes.GroupBy(i => i).Select(i => $"{i.Key}:{i.Count()}");

                fileSizesStr = string.Join("-", filesSizes.ToList());
            }
            if (modifiedTimes != null)
            {
                var allModifiedTimes = modifiedTimes.Where(p => !string.IsNullOrEmpty(p.Param)).Select(i => i.Param).ToList();
                allModifiedTimes.Sort(((a, b) => { return -(a.CompareTo(b)); }));
                var filesModifiedTimes = allModifiedTimes.GroupBy(i => i).Select(i => $"{i.Key}:{i.Count()}");

                modifiedTimesStr = string.Join("-", filesModifiedTimes.ToList());
            }
            if (tagFilters != null && tagFilters.Any())
            {
                // The tag part is kept only when at least one recognized tag is selected;
                // otherwise it stays empty.
                tagFilterStr = GetPhotoVideoMusicDocSystemFile(tagFilters, out bool bNeedTrackEvent);
                if (!bNeedTrackEvent)
                {
                    tagFilterStr = string.Empty;
                }
            }

            string resultLabel = "";
            string resultValue = "";

            // Parts are added in a fixed order: file type, size, time, tag. Each adds its name to
            // resultLabel and its text to resultValue, with "_" between non-empty parts, so types
            // plus sizes give "recoveryFileType_recoveryFileSize".
            if (!string.IsNullOrEmpty(filesTypeStr))
            {
                resultLabel = "recoveryFileType";
                resultValue = filesTypeStr;
            }
            if (!string.IsNullOrEmpty(fileSizesStr))
            {
                resultLabel += string.IsNullOrEmpty(resultLabel) ? "recoveryFileSize" : "_recoveryFileSize";
                resultValue += string.IsNullOrEmpty(resultValue) ? fileSizesStr : "_" + fileSizesStr;

            }
            if (!string.IsNullOrEmpty(modifiedTimesStr))
            {
                resultLabel += string.IsNullOrEmpty(resultLabel) ? "recoveryModifiedTime" : "_recoveryModifiedTime";
                resultValue += string.IsNullOrEmpty(resultValue) ? modifiedTimesStr : "_" + modifiedTimesStr;
            }
            if (!string.IsNullOrEmpty(tagFilterStr))
            {
                resultLabel += string.IsNullOrEmpty(resultLabel) ? "recoveryTag" : "_recoveryTag";
                resultValue += string.IsNullOrEmpty(resultValue) ? tagFilterStr : "_" + tagFilterStr;
            }
            var result = string.Empty;
            // value starts from GAHelper.FilterKeepInfo1Tag. When any part was built, "," and the
            // joined parts come next, then "_c,s:<count>-<size>"; a count of 12 and a size of 3.5
            // append "_c,s:12-3.5".
            var value = GAHelper.FilterKeepInfo1Tag;
            result = resultLabel;
            value += String.IsNullOrEmpty(resultLabel) ? resultValue : "," + resultValue;

            //数量和大小
            value += $"_c,s:{filterFileCount}-{filterFileSize}";
            // In full-text mode with only text files, the string from
            // CommonHelper.GetFilesByFilters for the current result's path is appended with
            // "-fullTextSearch" when it is non-empty. Otherwise GetFilterInfoForGA supplies the
            // rest.
            if (AnyDataRecoveryViewModel.Instance.IsInFullTextScan && AnyDataRecoveryViewModel.Instance.IsOnlyFindTextFiles)
            {
                var path = AnyDataRecoveryViewModel.Instance.CurrentSelectScanResult.FullPath;
                var files = CommonHelper.GetFilesByFilters(path);
                if (!string.IsNullOrEmpty(files))
                {
                    value += $"{files}-fullTextSearch";
                }
            }
            else
            {
                value += $"{GetFilterInfoForGA(isFirstCurPageFilter, filterFileCount, filterFileSize, fileTypes, fileSizes, modifiedTimes, tagFilters)}";
            }

            // The event is skipped only when value still ends with "_c,s:0-0", which needs a zero
            // count, a zero size and nothing appended after them.
            if (!value.EndsWith("_c,s:0-0"))
            {
                _eventVM.TrackEvent(GACategory.RECOVERY_INTERACTIVE.ToString(), GAction.RECOVERY_ExcuteStatus.ToString(), result, 0, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetPhotoVideoMusicDocSystemFile(List<List<TagFilter>> tagFilters, out bool bNeedTrackEvent)
        {
            // Codes are collected in the order they are met across all the lists, duplicates
            // included.
            List<int> allTags = new List<int>();
            foreach (var tagFilter in tagFilters)
            {
                foreach (var value in tagFilter)
                {
                    if (value.bSelected)
                    {
                        // Reads a non-public instance string property by reflection, so each
                        // filter's runtime type must have a property of that name. Only the text
                        // before its first underscore is kept.
                        var firStr = value.GetType().GetProperty("TM4r3SGnUC", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(value) as string;
                        // Adding the underscore back lets "Picture_Camera" become "Picture_" and
                        // match a case below. A string without an underscore becomes itself plus
                        // "_". Prefixes that match no case add no code.
                        var headStr = $"{firStr.Split('_').FirstOrDefault()}_";
                        switch (headStr)
                        {
                            case "Picture_":
                                allTags.Add(1);
                                break;
                            case "Video_":
                                allTags.Add(2);
                                break;
                            case "Music_":
                                allTags.Add(3);
                                break;
                            case "Document_":
                                allTags.Add(4);
                                break;
                            case "SystemFile_":
                                allTags.Add(6);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // With no codes, the out flag is false and "" is returned. Otherwise codes 1, 3, 1
            // give "_T=1-3-1".
            var tagStr = "_T=";
            if (!allTags.Any())
            {
                bNeedTrackEvent = false;
                return String.Empty;
            }
            foreach (var item in allTags)
            {
                tagStr += $"{item}-";
            }
            bNeedTrackEvent = true;
            return tagStr.TrimEnd('-');
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAViewPreview(bool isViewPreview)
        {
            if (isViewPreview)
            {
                _eventVM.TrackEvent(GACategory.RECOVERY_PREVIEW.ToString(),
                    GAction.RECOVERY_ViewPreview.ToString(), "1");
            }
        }

        /// <summary>
        /// Forwards only the listed category/action pairs and drops anything else. This method
        /// keeps no record of earlier sends, so the same pair sent twice is tracked twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAAppOneTime(GACategory category, GAction action, string label = "Null")
        {
            //软件启动到闪屏页面时 （注意！ 是闪屏页面，不是启动页面，这两个有区别！）
            if ((category == GACategory.BASE_LAUNCH_PAGE && action == GAction.BASE_LaunchPage) ||
                (category == GACategory.BASE_CLEAN_PAGE && action == GAction.BASE_CleanPage) ||
                (category == GACategory.BASE_RELEASE_PAGE && action == GAction.BASE_ReleasePage) ||
                (category == GACategory.BASE_HOME_PAGE && action == GAction.BASE_HomePage) ||
                (category == GACategory.BASE_REGISTER_PAGE && action == GAction.BASE_RegisterPage) ||
                (category == GACategory.BASE_SETTING && action == GAction.BASE_Setting) ||
                (category == GACategory.BASE_RECOVERY_PATH_ALERT && action == GAction.BASE_RecoveryPathAlert) ||
                (category == GACategory.BASE_INSERT_USB && action == GAction.BASE_InsertUsbAlert) ||
                (category == GACategory.BASE_SCAN_EXCEPTION && action == GAction.BASE_Scan_Exception) ||
                (category == GACategory.CLICK_BUY_HERE && action == GAction.CLICK_BUY_HERE) ||
                (category == GACategory.CANCEL_PROTECION && action == GAction.CANCEL_PROTECION))
            {
                _eventVM.TrackEvent(category.ToString(), action.ToString(), label);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAAppOneTimeEx(GACategory category, GAction action, string label = "Null")
        {
            // Only the BASE_SCAN category with the BASE_ScanPass action is forwarded.
            if ((category == GACategory.BASE_SCAN && action == GAction.BASE_ScanPass))
            {
                _eventVM.TrackEvent(category.ToString(), action.ToString(), label);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAOnlyOneTime(GACategory category, GAction action, string label = "Null")
        {
            // Same allowed pairs as GAAppOneTime; this method also keeps no record of earlier
            // sends.
            if ((category == GACategory.BASE_LAUNCH_PAGE && action == GAction.BASE_LaunchPage) ||
                (category == GACategory.BASE_CLEAN_PAGE && action == GAction.BASE_CleanPage) ||
                (category == GACategory.BASE_RELEASE_PAGE && action == GAction.BASE_ReleasePage) ||
                (category == GACategory.BASE_HOME_PAGE && action == GAction.BASE_HomePage) ||
                (category == GACategory.BASE_REGISTER_PAGE && action == GAction.BASE_RegisterPage) ||
                (category == GACategory.BASE_SETTING && action == GAction.BASE_Setting) ||
                (category == GACategory.BASE_RECOVERY_PATH_ALERT && action == GAction.BASE_RecoveryPathAlert) ||
                (category == GACategory.BASE_INSERT_USB && action == GAction.BASE_InsertUsbAlert) ||
                (category == GACategory.BASE_SCAN_EXCEPTION && action == GAction.BASE_Scan_Exception) ||
                (category == GACategory.CLICK_BUY_HERE && action == GAction.CLICK_BUY_HERE) ||
                (category == GACategory.CANCEL_PROTECION && action == GAction.CANCEL_PROTECION))
            {
                _eventVM.TrackEvent(category.ToString(), action.ToString(), label);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4StartPE()
        {
            // The label is "x86" only when GetOsArchitecture returns 32; any other value reports
            // "x64".
            _eventVM.TrackEvent(GACategory.BASE_START_PE.ToString(), GAction.BASE_start.ToString(),
                OperatingSystemHelper.GetOsArchitecture() == 32 ? "x86" : "x64", 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4PEHelp()
        {
            var result = OperatingSystemHelper.GetOSFriendlyName();
            // Without a friendly OS name, the label falls back to "win8" for Windows 8 and to
            // "win10" for every other version.
            if (string.IsNullOrEmpty(result))
            {
                if (OperatingSystemHelper.GetWinVer() == WindowsVersion.Win8)
                    result = "win8";
                else
                    result = "win10";
            }

            _eventVM.TrackEvent(GACategory.BASE_PE_HELP.ToString(), GAction.BASE_PE.ToString(), result, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4SearchClick()
        {
            // Works only on the partition list page. The current-page record is stored in
            // Global.CurrentPageFileTypeGARecordDic before sending, and nothing is sent when that
            // record is empty.
            if (AnyDataRecoveryViewModel.Instance.CurrentPage is PartitionListView)
            {
                var data = GAHelper.GetAllTreeViewType();
                Global.CurrentPageFileTypeGARecordDic = GetCurrentPageFileTypeGARecordFile(true, data);
                if (Global.CurrentPageFileTypeGARecordDic.Any())
                {
                    _eventVM.TrackEvent(GACategory.QUICK_FILTER.ToString(), GAction.QUICK_FILTER_SEARCH_CLICK.ToString(), GetFilterInfoForGA(true, data, Global.CurrentPageFileTypeGARecordDic));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4SearchFinish()
        {

            // Same as GA4SearchClick, but at least one record must also be showing, and that count
            // goes along as the event value.
            if (AnyDataRecoveryViewModel.Instance.CurrentPage is PartitionListView && AnyDataRecoveryViewModel.Instance.ShowingRecord > 0)
            {
                var data = GAHelper.GetAllTreeViewType();
                Global.CurrentPageFileTypeGARecordDic = GetCurrentPageFileTypeGARecordFile(true, data);
                if (Global.CurrentPageFileTypeGARecordDic.Any())
                {
                    _eventVM.TrackEvent(GACategory.QUICK_FILTER.ToString(), GAction.QUICK_FILTER_SEARCH_FINISH.ToString(), GetFilterInfoForGA(true, data, Global.CurrentPageFileTypeGARecordDic), AnyDataRecoveryViewModel.Instance.ShowingRecord);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4DiskDisconnect()
        {
            _eventVM.TrackEvent(GACategory.BASE_START_DISCONNECT.ToString(), GAction.BASE_DISCONNECT.ToString(), "1", 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4FIlterClick(string label)
        {
            _eventVM.TrackEvent(GACategory.BASE_SCAN_RESULTS_FILTER.ToString(), GAction.BASE_SCAN_RESULTS_FILTER.ToString(), label, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4FileView(string label)
        {
            _eventVM.TrackEvent(GACategory.BASE_VIEW_FILES.ToString(), GAction.BASE_VIEW_FILES.ToString(), label, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAOnlyOneTimeEx(GACategory category, GAction action, string label)
        {
            GaBizHelper.GAOnlyOneTime(category, action, label);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAFileTypeFilter(List<FileTypeFilter> fileTypes)
        {
            // A null or empty list sends nothing. A list where nothing is selected still sends an
            // event, with an empty label.
            if (fileTypes == null || fileTypes.Count == 0) return;
            var result = fileTypes.Where(i => i.bSelected).Select(i => i.Param);
            //Picture - 图片；
            //Video - 视频；
            //Audio - 音频；
            //Document - 文档；
            //Executabled - 可执行文件；
            //System - 系统文件；
            //Link - 快捷方式；
            //Settings - 程序配置；
            //Archive - 档案文件
            //Email - 邮箱
            //File - 文件
            string value = "";

            foreach (string param in result)
            {
                // The continue label gets the count and size labels, and every other param gets
                // SelectFileLabel. Each piece ends with "|", the last one included, as in
                // "Video_<select>|".
                if (param == GAHelper.ContinuePifyStartLabel)
                    value += $@"{GAHelper.ContinuePifyStartLabel}_{GAHelper.ContinuePifyCountSelectFileLabel},{GAHelper.ContinuePifySizeSelectFileLabel}|";
                else
                    value += $@"{param}_{GAHelper.SelectFileLabel}|";
            }
            _eventVM.TrackEvent(GACategory.RECOVERY_INTERACTIVE.ToString(), GAction.RECOVERY_TYPE.ToString(), value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAFileSizeFilter(List<FileSizeFilter> fileSizes)
        {
            if (fileSizes == null || fileSizes.Count == 0) return;
            var result = fileSizes.Where(i => i.bSelected).Select(i => i.Param);
            string value = "";
            foreach (string param in result)
            {
                value = $@"{param}_{GAHelper.SelectFileLabel}|";
            }
            GaBizHelper.HandleSizeEvent(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAModifiedTimeFilter(List<DateTimeFilter> dateTimes)
        {
            if (dateTimes == null || dateTimes.Count == 0) return;
            var result = dateTimes.Where(i => i.bSelected).Select(i => i.Param);
            string value = "";
            foreach (string param in result)
            {
                value = $@"{param}_{GAHelper.SelectFileLabel}|";
            }
            GaBizHelper.HandleModifiedTimeEvent(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GATagFilter(List<TagFilter> artists, List<TagFilter> camera, List<TagFilter> lastEditors)
        {
            // The three tag lists are wrapped into one nested list. The same "<codes>_<select>"
            // label goes to two events, such as "_T=1-2_<select>".
            var lFilters = new List<List<TagFilter>>();
            lFilters.Add(artists);
            lFilters.Add(camera);
            lFilters.Add(lastEditors);
            var result = GetPhotoVideoMusicDocSystemFile(lFilters, out bool bNeedTrackEvent);
            if (string.IsNullOrEmpty(result) || !bNeedTrackEvent)
                return;
            _eventVM.TrackEvent(GACategory.BASE_GA4_RECOVER_TAG.ToString(), GAHelper.ApplyButtonFilterLabel(),
                $@"{result}_{GAHelper.SelectFileLabel}");
            _eventVM.TrackEvent(GACategory.RECOVERY_INTERACTIVE.ToString(), GAction.RECOVERY_Tag.ToString(),
                $@"{result}_{GAHelper.SelectFileLabel}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GAGetDisconnectStatus()
        {
            // 2 when GAHelper.BUserManuStopRawScan is set, otherwise 1.
            return GAHelper.BUserManuStopRawScan ? 2 : 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAFileRecoverClick(List<DiskFile> files, bool isFinished = false)
        {
            // Only the not-finished path sends anything. The path part is built from
            // RecoveryOptions the same way as in GetRecoverPath.
            if (!isFinished)
            {
                _eventVM.TrackEvent(GACategory.BASE_GA4_RECOVER_BTN.ToString(),
               GAction.BASE_GA4_RECOVER_BTN_CLICK.ToString(), GAHelper.SelectFileLabel);

                var tag = $"{GetRecoverPath(SelectFilesManager.Instance.Source)}_f={GetFileTypesString(files)}";
                _eventVM.TrackEvent(GACategory.RECOVERY_DATA_RECOVERY.ToString(),
                    GAction.RECOVERY_RecoveryClick.ToString(), tag);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAOutOfMemoryException(Exception ex)
        {
            var exceptionType = ex.GetType().FullName;
            _eventVM.TrackEvent(GACategory.BASE_OUT_OF_MEMORY.ToString(),
                GAction.BASE_OUT_OF_MEMORY_ERROR.ToString(), exceptionType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAScanFilter(List<FileTypeFilter> filters, bool isClose)
        {
            // The close or partition event is sent before any selection check, so it goes out even
            // when nothing is selected.
            if (isClose)
                Send_GA4_P127_ClosePartitionScanFuc();
            else
                Send_GA4_P126_PartitionScanFuc(filters);
            var result = filters.Where(i => i.bSelected).Select(i => i.Param).ToList();
            if (result.Count <= 0) return;
            // When every filter is selected, the list collapses to the single word "Finish".
            if (result.Count == filters.Count)
            {
                result = new List<string>
                {
                    "Finish"
                };
            }
            // The first selected param goes out bare after "Start=", and later ones get label
            // suffixes joined with "|". For example, Picture and Video selected out of three
            // filters give "Start=Picture|Video_<select>".
            var type = $"Start={result[0]}";
            if (result.Count > 1)
            {
                for (int i = 1; i < result.Count; i++)
                {
                    if (result[i] == GAHelper.ContinuePifyStartLabel)
                        result[i] = $@"{GAHelper.ContinuePifyStartLabel}_{GAHelper.ContinuePifyCountSelectFileLabel},{GAHelper.ContinuePifySizeSelectFileLabel}";
                    else
                        result[i] = $@"{result[i]}_{GAHelper.SelectFileLabel}";
                    type += $"|{result[i]}";
                }
            }
            _eventVM.TrackEvent(GACategory.BASE_SOMEONE_FILES.ToString(),
                GAction.BASE_SOMEONE_FILES.ToString(), type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAProductGuideScanStatus()
        {
            var startStr = PageManager.GetCurrentPageTypeForGA();
            // The label is "<current page>_<finish page>".
            var endStr = $"_{PageManager.GetFinishPageTypeForGA()}";
            _eventVM.TrackEvent(GACategory.BASE_PRODUCT_GUIDE_SCAN_STATUS.ToString(),
                GAction.BASE_PRODUCT_GUIDE_SCAN_STATUS.ToString(), $"{startStr}{endStr}");
        }

        /// <summary>
        /// 创建光盘的时候选择的是U盘还是硬盘
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4SelectDrive(bool isUsb, bool result)
        {
            // The label is the USB or hard-disk label followed by "_1" for success or "_2" for
            // failure.
            _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_SELECT_DRIVE.ToString(),
                $"{(isUsb ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{(result ? "1" : "2")}");
        }

        /// <summary>
        /// 光盘生成的时候出现的错误类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAPeCreateErrorType(bool isUsb, PeCreateErrorType type)
        {
            // The label ends with "_At" plus the enum name of the error type.
            _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_CREATE_PE.ToString(),
                $"{(isUsb ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_At{type}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4BrunErrorType(BurnErrorCode errorCode, bool isUSB)
        {
            // Only these four error codes send an event, each with its own label suffix; any other
            // code sends nothing.
            if (errorCode == BurnErrorCode.BURN_RESULT_INVALID_DRIVE_LETTER)
                _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_BURN_PE.ToString(),
                    $"{(isUSB ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{GAHelper.InvalidDriveLetterLabel}");
            if (errorCode == BurnErrorCode.BURN_RESULT_WIMGAPI_CAPTURE_FAIL)
                _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_BURN_PE.ToString(),
                    $"{(isUSB ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{GAHelper.WimgapiCaptureFailedLabel}");
            if (errorCode == BurnErrorCode.BURN_RESULT_WIMGAPI_APPLY_FAIL)
                _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_BURN_PE.ToString(),
                    $"{(isUSB ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{GAHelper.WimgapiApplyFailedLabel}");
            if (errorCode == BurnErrorCode.BURN_RESULT_FORMATTED_FAIL)
                _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_BURN_PE.ToString(),
                    $"{(isUSB ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{GAHelper.FormatedFailedLabel}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GAPeStartBurn(bool isUsb, string lable)
        {
            _eventVM.TrackEvent(GACategory.CREATE_RECOVERY_DISK.ToString(), GAction.CREATE_RECOVERY_DISK_START.ToString(),
                $"{(isUsb ? GAHelper.USBLabel : GAHelper.HardDiskLabel)}_{lable}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GASendDiskEnum(string label)
        {
            _eventVM.TrackEvent(GAHelper.DiskEnumCategory, GAHelper.DiskEnumAction, label, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4FirstInstall()
        {
            // The flag is cleared only after the P16 event is sent, so if sending throws, the flag
            // stays set and the event is tried again on the next call.
            if (_firebaseAnalManager.GetFirstInstallFlag())
            {
                _firebaseAnalManager.Send_GA4_P16_FristInstall();
                _firebaseAnalManager.SetFirstInstallFlag(false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4StartClose(bool isStart)
        {
            if (isStart)
            {
                _firebaseAnalManager.Send_GA4_P11_StartCloseApp();
            }
            else
            {
                _firebaseAnalManager.Send_GA4_P12_QuitCloseApp();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4Update()
        {
            _firebaseAnalManager.Send_GA4_P13_UpdateApp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4Register()
        {
            _firebaseAnalManager.Send_GA4_P14_Register();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ProcessFailed(string label)
        {
            _firebaseAnalManager.Send_GA4_P41_ProcessFailed(label);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ProcessPipeTimeOut(string label)
        {
            _firebaseAnalManager.Send_GA4_P42_ProcessPipeTimeOut(label);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4ScanHistroy(bool result, DateTime? scanTime, string error = "Null")
        {
            // Returns early when there is no scan time or when GAHelper.CurrentFlowActions is
            // empty; in both cases the flow actions are not cleared.
            if (scanTime == null)
            {
                return;
            }
            // The offset is the current time minus the scan time, bucketed by GetOffsetTime.
            var timeOffset = DateTime.Now - scanTime;
            var timeOffsetFlag = GetOffsetTime(timeOffset);
            if (GAHelper.CurrentFlowActions.Count == 0) return;
            var funcName = GetCombinScanFuncName();
            var funcNameStr = GetCombinScanFuncNameStr();
            // A plain Scan reports "2M" as its function name string instead of the computed one.
            if (funcName == GACoreFuncName.Scan)
            {
                funcNameStr = "2M";
            }
            _firebaseAnalManager.Send_GA4_P12_ScanHistroy((int)funcName, funcNameStr, result, timeOffsetFlag, error);
            // Flow actions are cleared only after both names have been computed and the event has
            // been sent.
            ClearCurrentScanFlowActionBeforeDetail();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Tuple<GACoreFuncName, int> GetFuncNameAndIndex()
        {
            // Walks the flow actions and stops at the first scan action, BASE_DeepScan or
            // BASE_MERGERESULTS, and index is its position. For example, [X, BASE_DeepScan,
            // BASE_Scan], where X matches nothing, gives (DeepScan, 1). Without a match, code
            // stays None and index equals the list count. An action in GAHelper.GAScanActions
            // outside the seven mapped ones also stops the walk, with None.
            int index = 0;
            var code = GACoreFuncName.None;
            foreach (var item in GAHelper.CurrentFlowActions)
            {
                if (GAHelper.GAScanActions.Contains(item))
                {
                    if (item == GAction.BASE_Scan)
                        code = GACoreFuncName.Scan;
                    else if (item == GAction.BASE_DeltaDataScan)
                        code = GACoreFuncName.DeltaDataScan;
                    else if (item == GAction.BASE_ExtremlyDeepScan)
                        code = GACoreFuncName.ExtremlyDeepScan;
                    else if (item == GAction.BASE_ExtremlyDeepScanSelected)
                        code = GACoreFuncName.ExtremlyDeepScanSelected;
                    else if (item == GAction.BASE_ExtremlyDeepScanByPartitions)
                        code = GACoreFuncName.ExtremlyDeepScanWithSelectedPartitions;
                    else if (item == GAction.BASE_ScanByPartitions)
                        code = GACoreFuncName.ScanWithSelectedPartitions;
                    else if (item == GAction.BASE_RAWScan)
                        code = GACoreFuncName.RawScan;
                    break;
                }

                if (item == GAction.BASE_DeepScan)
                {
                    code = GACoreFuncName.DeepScan;
                    break;
                }

                if (item == GAction.BASE_MERGERESULTS)
                {
                    code = GACoreFuncName.MergeResults;
                    break;
                }
                index++;
            }
            return new Tuple<GACoreFuncName, int>(code, index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4HotUpdate(GAction action, bool result, string error, double seconds)
        {
            _firebaseAnalManager.Send_GA4_P35_Hot_Update((int)action, result, error, seconds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4HighCluster(Dictionary<string, string> labels)
        {
            _firebaseAnalManager.Send_GA4_P53_HighCluster(labels);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GA4DiskEnum(bool result, string error, double seconds)
        {
            _firebaseAnalManager.Send_GA4_P36_DiskEnum(result, error, seconds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Clear()
        {
            // The keys are copied first so that writing through the indexer does not happen while
            // the Keys collection is being enumerated. Values are blanked and the keys are kept.
            foreach (var key in GaLabels.Keys.ToList())
            {
                GaLabels[key] = string.Empty;
            }
        }

        /// <summary>
        /// Pairs a file type or category name with a count, and the constructor works out the
        /// category. Both comparison methods order by FileCount ascending, and callers negate them
        /// to get descending order.
        /// </summary>
        private class FileTypeCount : IComparable, IComparer<FileTypeCount>
        {
            private readonly string _fileType;

            private readonly string _category;

            private int _fileCount;

            public string FileType => _fileType;

            public string Category => _category;

            public int FileCount { get => _fileCount; set => _fileCount = value; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FileTypeCount(string fileType)
            {
                _fileType = fileType;
                // Checks run in order and the first match wins. Any name containing
                // HistrtoyScanFileTypeReplace is caught here, so the same test repeated in later
                // checks never decides anything. Name tests compare lowercase forms of the
                // localized strings.
                if (_fileType.Contains(GaBizHelper.HistrtoyScanFileTypeReplace) || _fileType.ToLower() == StringHelper.Instance.GetString("S_PARTITION_NORMAL_STATUS_UNKNOWN").ToLower()
                || _fileType.ToLower() == StringHelper.Instance.GetString("S_PARTITION2_UNKNOWN").ToLower())
                {
                    _category = StringHelper.Instance.GetString("S_PARTITION_NORMAL_STATUS_UNKNOWN");
                    return;
                }

                // Video extensions are caught here, so they never reach the catch-all check
                // further down.
                if (_fileType.Contains(GaBizHelper.HistrtoyScanFileTypeReplace) || _fileType.ToLower() == StringHelper.Instance.GetString("S_FILEIYPE_VIDEO_FILE").ToLower()
                || CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Video)
                {
                    _category = StringHelper.Instance.GetString("S_FILEIYPE_VIDEO_FILE");
                    return;
                }

                // Archive extensions and the no-thumbnail text are caught here. Given the earlier
                // returns, the catch-all check below decides only for File, Executable, System,
                // Settings and Link extensions.
                if (_fileType.Contains(GaBizHelper.HistrtoyScanFileTypeReplace) || _fileType.ToLower() == StringHelper.Instance.GetString("S_FILE_NO_THUMBNAIL").ToLower()
                || _fileType.ToLower() == $".{StringHelper.Instance.GetString("S_FILE_NO_THUMBNAIL").ToLower()}"
                || CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Archive)
                {
                    _category = StringHelper.Instance.GetString("S_FILE_NO_THUMBNAIL");
                    return;
                }
                if (CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Email)
                {
                    _category = StringHelper.Instance.GetString("S_FILETYPE_EMAIL_FILE");
                    return;
                }
                if (_fileType.Contains(GaBizHelper.HistrtoyScanFileTypeReplace) || _fileType.ToLower() == StringHelper.Instance.GetString("S_FILEIYPE_IMAGE_FILE").ToLower()
                || CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Picture)
                {
                    _category = StringHelper.Instance.GetString("S_FILEIYPE_IMAGE_FILE");
                    return;
                }
                if (CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Audio)
                {
                    _category = StringHelper.Instance.GetString("S_FILIETYPE_AUDIO_FILE");
                    return;
                }

                if (CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Document)
                {
                    _category = StringHelper.Instance.GetString("S_FILETYPE_DOCUMENT_FILES");
                    return;
                }

                if (CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.File ||
                    (!GaBizHelper.ExcludedArchiveTypes.Contains(_fileType) && CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Archive) ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Video ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Picture ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Executable ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.System ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Settings ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Link ||
                    CommonHelper.GetFolderTypeByFileExtension(_fileType) == FolderType.Email)
                {
                    _category = StringHelper.Instance.GetString("S_UHFNO_FILE");
                    return;
                }

                // A name that matches none of the checks is given the HistrtoyScanFileTypeReplace
                // category.
                _category = GaBizHelper.HistrtoyScanFileTypeReplace;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Compare(FileTypeCount first, FileTypeCount second)
            {
                return first.FileCount.CompareTo(second.FileCount);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int CompareTo(object obj)
            {
                // A null object compares as equal. Any object that is not a FileTypeCount throws
                // InvalidCastException at the cast.
                if (obj is null)
                {
                    return 0;
                }
                var temp = (FileTypeCount)obj;
                return FileCount.CompareTo(temp.FileCount);
            }
        }
    }
}
