/*
 * Declares the enums, delegates and manager interfaces that split recovery work into scanning,
 * file tree building, selection, icon lookup and keyword search. IFileManagerBase turns
 * DataRecoveryDLL items into NodeBase trees and is given an ISelectionManager through
 * AttachSelectionManager. The selection manager tracks check state per node and keeps the list of
 * selected FileDataInfo. IKeywordSearchingManager returns its results through
 * KeywordSearchDoneEvent instead of a return value. The file, scan and selection managers each
 * expose ClearData to reset the data they hold.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// These are fixed icon kinds for the GetBitmapImage overload that takes a CommonIconType; the
    /// string overload looks icons up by file name instead.
    /// </summary>
    public enum CommonIconType
    {
        Disk = 0,
        Folder = 1,
        Picture = 2,
        Audio = 3,
        File = 4,
        Email = 5,
        Web = 6,
        Zip = 7,
        Video = 8,
        Nosuffix = 9
    }

    /// <summary>
    /// Each value is its own bit, so categories combine: PHOTO | VIDEO is 6, and HasFlag(PHOTO) on
    /// that value is true. DEFAULT is 1, not 0, so it is a real bit as well.
    /// </summary>
    [Flags]
    public enum FileCategoryType
    {
        DEFAULT = 1,
        PHOTO = 2,
        VIDEO = 4,
        AUDIO = 8,
        DOCUMENT = 16,
        MAIL = 32,
        WEBFILE = 64,
        ARCHIVE = 128,
        NONE = 256,
        UNKNOWN = 512
    }

    /// <summary>
    /// Groups analytics events, and each GAction name starts with the GACategory it belongs to.
    /// </summary>
    public enum GACategory
    {
        CrashRate = 0,
        PC = 1,
        Scan = 2,
        ChurnRate = 3,
        UserOperation = 4,
        Register = 5,
        FilesType = 6
    }

    public enum GAction
    {
        /// <summary>
        /// Values run from 0 to 22 in order, so inserting or renumbering an entry shifts the
        /// meaning of every integer stored or sent for the entries after it.
        /// </summary>
        CrashRate_Start = 0,
        CrashRate_Close = 1,
        PC_SysOS = 2,
        PC_HardDiskNumber = 3,
        PC_PartitionNumber = 4,
        PC_FileSystemType = 5,
        PC_VolumeType = 6,
        Scan_FileSystemTypeScan = 7,
        ChurnRate_StartScan = 8,
        ChurnRate_FinishScan = 9,
        ChurnRate_StartRecovery = 10,
        ChurnRate_FinishRecover = 11,
        UserOperation_DiskType = 12,
        UserOperation_Refresh = 13,
        UserOperation_Ultdata = 14,
        UserOperation_PauseScan = 15,
        UserOperation_ResumeScan = 16,
        UserOperation_SearchFinish = 17,
        Register_RegisterClickBuyNow = 18,
        Register_RegisterClickLater = 19,
        Register_RegisterClickRegister = 20,
        FilesType_ViewFiles = 21,
        FilesType_RecoveryFlies = 22
    }

    public enum ScanState
    {
        Scanning = 0,
        Paused = 1,
        Complete = 2
    }

    public delegate void KeywordSearchDone(object sender, List<DataRecoveryDLL.IItemInfoBase> result);
    public delegate void NodeChildrenChangedEventHandler(object sender, NodeChildrenChangedEventArgs args);
    public delegate void ScanCompleteEventHandler(object sender, int res);
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs args);

    public interface IFileManagerBase
    {
        event NodeChildrenChangedEventHandler NodeChildrenChangedEvent;
        void AttachSelectionManager(ISelectionManager selectionManager);
        bool HasNode(NodeBase node);
        /// <summary>
        /// With no argument, this returns the root for FileCategoryType.DEFAULT.
        /// </summary>
        NodeBase GetRoot(FileCategoryType type = FileCategoryType.DEFAULT);
        List<NodeBase> GetAllNodes();
        void AddNode(DataRecoveryDLL.IItemInfoBase file);
        NodeBase GetNode(DataRecoveryDLL.IItemInfoBase file);
        List<NodeBase> GetChildren(NodeBase node);
        List<NodeBase> GetAllChildren(NodeBase node);
        void ClearData();
    }

    public interface IIconManager
    {
        ImageSource GetBitmapImage(string fileName);
        ImageSource GetBitmapImage(CommonIconType type);
    }

    public interface IKeywordSearchingManager
    {
        void SearchContentAssociationKeyword(string keywordName);
        event KeywordSearchDone KeywordSearchDoneEvent;
    }

    public interface IScanManager
    {
        void SetScanTarget(DataRecoveryDLL.ScanPlaceType place);
        /// <summary>
        /// The two overloads scan either a whole place type or one partition. ScanTarget is typed
        /// object, so readers must test which kind was set.
        /// </summary>
        void SetScanTarget(DataRecoveryDLL.PartitionDataInfo target);
        /// <summary>
        /// Start, Pause, Resume and Stop each have a like-named event, and State reports Scanning,
        /// Paused or Complete.
        /// </summary>
        void Start();
        void Pause();
        void Resume();
        void Stop();
        object ScanTarget { get; }
        void ClearData();
        event EventHandler StartedEvent;
        event EventHandler PausedEvent;
        event EventHandler ResumedEvent;
        event EventHandler StopedEvent;
        event ScanCompleteEventHandler CompleteEvent;
        event DataRecoveryDLL.ScanProgressChangedEvent ScanningEvent;
        ScanState State { get; }
    }

    public interface ISelectionManager
    {
        event SelectedItemChangedEventHandler SelectedItemChangedEvent;
        void SetSelectState(NodeBase node);
        void SetSelectState(List<DataRecoveryDLL.FileDataInfo> files, bool isChecked, bool searchData);
        List<DataRecoveryDLL.FileDataInfo> SelectedFiles { get; }
        /// <summary>
        /// The return type is nullable, so there are three possible answers: true, false or null.
        /// </summary>
        bool? GetCheckState(NodeBase node);
        void ClearData();
    }
}
