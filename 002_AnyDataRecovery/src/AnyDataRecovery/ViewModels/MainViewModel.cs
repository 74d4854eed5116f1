/*
 * Declares the main view model's state enums: which work page is shown, where the scan is in its
 * life cycle, and which tip the file storage area shows.
 */
using System.Windows;
using System.Windows.Threading;
using AnyDataRecovery.Manager;
using AnyDataRecovery.Service;
using AnyDataRecovery.ViewModels;
using AnyDataRecovery.Views;
using AnyDataRecovery.Dialogs;

namespace AnyDataRecovery.ViewModels
{
    public enum ui_current_show_work_page
    {
        ui_current_show_work_page_None = 0x000,

        ui_current_show_work_page_SelectedDiskView = 0x001,

        ui_current_show_work_page_ScanningView = 0x002

    }

    /// <summary>
    /// There are seven states numbered 0 to 6. Unlike ScanState, this also covers None, Stop and
    /// Recovery.
    /// </summary>
    public enum Scan_Work_Statue
    {
        Scan_Work_Statue_None = 0x000,

        Scan_Work_Statue_Stop = 0x001,

        Scan_Work_Statue_Start = 0x002,

        Scan_Work_Statue_Resume = 0x003,

        Scan_Work_Statue_Pause = 0x004,

        Scan_Work_Statue_Complete = 0x005,

        Scan_Work_Statue_Recovery = 0x006
    }

    public enum Files_Storages_Tips
    {
        Files_Storages_Tips_None = 0x000,

        Files_Storages_Tips_Scanning = 0x001,

        Files_Storages_Tips_Filtrate = 0x002,

        Files_Storages_Tips_Search = 0x003,

        Files_Storages_Tips_Search_Filtrate = 0x004,

        Files_Storages_Tips_Selected = 0x005,

        /// <summary>
        /// Its value is 6, the same as the number of entries before it.
        /// </summary>
        Files_Storages_Tips_Count = 0x006

    }
}
