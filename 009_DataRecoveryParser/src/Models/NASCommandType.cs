/*
 * Byte-backed commands for a shared network folder, numbered explicitly from 1: connect, list
 * files, start, pause, stop and resume scans, recover, preview, close, and stop recovery.
 */
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    public enum NASCommandType : byte
    {
        /// <summary>
        /// Numbering starts at 1, so 0 names no command.
        /// </summary>
        [Description("try connect to shared folder")]
        Connect = 1,
        [Description("try enum file list from shared folder")]
        Enum = 2,
        [Description("try start scan specified shared folder")]
        StartScan = 3,
        [Description("try pause specified shared folder's scan task folder")]
        PauseScan = 4,
        [Description("try stop specified shared folder's scan task")]
        StopScan = 5,
        [Description("try recovery file from specified shared folder")]
        Recovery = 6,
        [Description("try preveiw file from specified shared folder")]
        Preview = 7,
        [Description("try close connection for shared folder")]
        Close = 8,
        [Description("try stop recovery task")]
        StopRecovery = 9,
        /// <summary>
        /// ResumeScan is 10, apart from StartScan and PauseScan.
        /// </summary>
        [Description("try resume scan")]
        ResumeScan = 10

    }
}
