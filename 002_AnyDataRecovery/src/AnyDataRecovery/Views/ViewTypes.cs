/*
 * Declares view-level enums for which scan work page is shown and whether a disk partition entry
 * is extended or folded.
 */
using AnyDataRecovery.ViewModels;
using System.Windows.Threading;
using AnyDataRecovery.Manager;

namespace AnyDataRecovery.Views
{
    public enum Scan_Work_Show_Page
    {
        Scan_Work_Show_Page_Default = 0x000,

        Scan_Work_Show_Page_Scanning = 0x001,

        Scan_Work_Show_Page_Scan_Done = 0x002,

        Scan_Work_Show_Page_Searching = 0x003,

        Scan_Work_Show_Page_Search_Done = 0x004,

        /// <summary>
        /// Its value is 5, the same as the number of entries before it.
        /// </summary>
        Scan_Work_Show_Page_Count = 0x005

    }

    public enum ui_disk_partition_status
    {
        disk_partition_None = 0x000,

        disk_partition_Extend = 0x001,
        
        disk_partition_Fold = 0x002
    }

}
