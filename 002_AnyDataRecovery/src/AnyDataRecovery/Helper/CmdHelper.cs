/*
 * Runs Windows shell commands and external tools through hidden cmd.exe or direct process starts,
 * and inspects archives with SharpCompress. Most methods build a ProcessStartInfo with redirected
 * standard error, wait for exit, and report failures by logging or through an out string.
 * RunArchiveOut first checks the archive type with ListingArchive, then reads a listing tool's
 * standard output line by line to fill entry sizes and times. StartUSBFormat and StopUSBFormat
 * both launch the executable at USBFormatPath, which the static constructor resolves next to the
 * running assembly before any member is used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using DataRecoveryParser;
using SharpCompress.Archives.GZip;
using SharpCompress.Archives.Rar;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Archives.Tar;
using SharpCompress.Archives.Zip;
using SharpCompress.Readers;
using System.Runtime.CompilerServices;
using TS.Utils;

namespace AnyDataRecovery.Helper
{
    public static class CmdHelper
    {
        /// <summary>
        /// Defaults to true in the static constructor and changes only through SetTRIM.
        /// </summary>
        private static bool _enableTRIM;
        private static readonly string USBFormatPath;

        /// <summary>
        /// Overwrites the file's first 500000 bytes with zeros through fsutil, then force-deletes
        /// it quietly with del. The zeroing has to run first, because after del the path no longer
        /// exists. Only the del step's exit code is checked; a nonzero code logs the path and the
        /// standard error text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DelFile(string filePath)
        {
            using (var cmd = Run($"fsutil file setZeroData offset=0 length=500000 \"{filePath}\""))
            {
                cmd.WaitForExit();
                cmd.Close();
            }

            using (var cmd = Run($"del /f /s /q \"{filePath}\""))
            {
                cmd.WaitForExit();

                if (cmd.ExitCode != 0)
                {
                    string error = cmd.StandardError.ReadToEnd();
                    LogHelper.WriteInfoLog("file path for delete:" + filePath);
                    LogHelper.WriteErrorLog(cmd.ExitCode + " " + error);
                }

                cmd.Close();
            }
        }

        /// <summary>
        /// Removes a directory tree quietly with rmdir /s /q and logs the path and standard error
        /// when the exit code is nonzero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DelDir(string fullPath)
        {
            using (var cmd = Run($"rmdir /s /q \"{fullPath}\""))
            {
                cmd.WaitForExit();

                if (cmd.ExitCode != 0)
                {
                    string error = cmd.StandardError.ReadToEnd();
                    LogHelper.WriteInfoLog("directory path for delete:" + fullPath);
                    LogHelper.WriteErrorLog(cmd.ExitCode + " " + error);
                }

                cmd.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTRIM(bool enable)
        {
            _enableTRIM = enable;
        }

        /// <summary>
        /// Starts cmd.exe with "/c {cmd} &amp; exit" in the Program Files folder, with no window
        /// and standard error redirected, and returns at once. The caller owns the returned
        /// process, must wait for it and dispose it, and can read StandardError after exit, as
        /// DelFile and DelDir do.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Process Run(string cmd)
        {
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe")
            {
                WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                Arguments = string.Concat($"/c {cmd} ", "& exit"),
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true
            };

            return Process.Start(psi);
        }

        /// <summary>
        /// Runs the command to completion and sets strError to the standard error text when the
        /// exit code is nonzero; on success strError is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunWithoutOut(string cmd, out string strError)
        {
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe")
            {
                WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                Arguments = string.Concat($"/c {cmd} ", "& exit"),
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true
            };

            using (Process process = Process.Start(psi))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    strError = process.StandardError.ReadToEnd();
                    return;
                }
                process.Close();
            }
            strError = null;
        }

        /// <summary>
        /// The archive path is the command text after the first " l " with spaces and quotes
        /// trimmed, so "7z.exe l \"C:\\a b.zip\"" gives C:\a b.zip. If " l " is absent, the whole
        /// command is used as the path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunArchiveOut(string cmd, out List<DiskBase> diskBases, out string strError)
        {
            if(! ListingArchive(cmd.Split(new[] { " l " }, 2, StringSplitOptions.None).Last().Trim().TrimStart('\"').TrimEnd('\"'), out diskBases))
            {
                strError = "not supported type";
                return;
            }

            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe")
            {
                WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                Arguments = string.Concat($"/c {cmd} ", "& exit"),
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8
            };

            using (Process cmd7z = Process.Start(psi))
            {
                // Skips and counts the header lines until the first "--" line; the count later
                // decides how many standard error lines are read.
                int headerLineCount = 0;
                while (!cmd7z.StandardOutput.EndOfStream && cmd7z.StandardOutput.ReadLine() != "--")
                {
                    headerLineCount++;
                }

                // Each listing line fills the next entry of diskBases in order, so the listing
                // order must match the entry order.
                ushort i = 0;
                while (!cmd7z.StandardOutput.EndOfStream)
                {
                    string line = cmd7z.StandardOutput.ReadLine();

                    if (line.StartsWith("----"))
                    {
                        break;
                    }

                    // These lines are split on single spaces with empty fields kept, so column
                    // positions depend on spacing. The size is taken from field 3, or from field 4
                    // when field 3 starts with "0", and the time comes from fields 5 and 6.
                    if (line.EndsWith("....A")) // Archive
                    {
                        //size size2 date? crc time
                        string[] detail = line.Split(new[] { " " }, StringSplitOptions.None);
                        Utils.SetFileLengthAndLastModifyTime(diskBases[i], !detail[3].StartsWith("0") ? detail[3] : detail[4], detail[5] + " " + detail[6], Type.EmptyTypes);
                    }
                    else
                    {
                        // Other lines drop empty fields, so the same choice shifts down by one:
                        // fields 2 or 3 for the size, and 4 and 5 for the time.
                        string[] detail = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        Utils.SetFileLengthAndLastModifyTime(diskBases[i], !detail[2].StartsWith("0") ? detail[2] : detail[3], detail[4] + " " + detail[5], Type.EmptyTypes);
                    }

                    i++;
                }
                // Reads at most headerLineCount - 10 standard error lines. With 12 header lines
                // that is two reads, and with 10 or fewer none. The first non-empty line is
                // returned as the error.
                for (int stderrLineIndex = 0; stderrLineIndex < headerLineCount - 10; stderrLineIndex++)
                {
                    strError = cmd7z.StandardError.ReadLine();
                    if (!string.IsNullOrEmpty(strError))
                    {
                        return;
                    }
                }
                cmd7z.Close();
            }
            strError = null;
        }

        /// <summary>
        /// Turns TRIM on by default and places the format tool executable in the directory of the
        /// executing assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CmdHelper()
        {
            _enableTRIM = true;
            USBFormatPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "USBFORMAT_TOOL_PATH");
        }

        /// <summary>
        /// Returns true when SharpCompress recognizes the file as 7z, zip, rar, tar or gzip,
        /// testing in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ListingArchive(string file)
        {
            return SevenZipArchive.IsSevenZipFile(file)
                || ZipArchive.IsZipFile(file)
                || RarArchive.IsRarFile(file)
                || TarArchive.IsTarFile(file)
                || GZipArchive.IsGZipFile(file);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ListingArchive(string file, out List<DiskBase> diskBases)
        {
            diskBases = null;

            // A 7z file is walked entry by entry through a reader until the end, then reported as
            // supported. The other types are only recognized by their signatures.
            if (SevenZipArchive.IsSevenZipFile(file))
            {
                using (SevenZipArchive archive = SevenZipArchive.Open(file))
                using (IReader extractor = archive.ExtractAllEntries())
                {
                    while (extractor.MoveToNextEntry())
                    {
                    }
                }
                return true;
            }

            return ZipArchive.IsZipFile(file)
                || RarArchive.IsRarFile(file)
                || TarArchive.IsTarFile(file)
                || GZipArchive.IsGZipFile(file);
        }

        /// <summary>
        /// Runs the format tool with the target disk as its argument. Each loop reads one standard
        /// error line and then one standard output line. A null error line is replaced with a
        /// placeholder so ToLower never sees null, and a line starting with the error tag in any
        /// case ends with false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartUSBFormat(string strTargetDisk, out string configDisk)
        {
            using (var cmd = Process.Start(GetUSBFormatProcessStartInfo(strTargetDisk)))
            {
                while (!cmd.StandardOutput.EndOfStream)
                {
                    if ((cmd.StandardError.ReadLine() ?? "usbformat-empty-line").ToLower().StartsWith("usbformat-error-tag", StringComparison.Ordinal))
                    {
                        configDisk = null;
                        return false;
                    }
                    var tmpConfigDisk = cmd.StandardOutput.ReadLine();
                    // The first output line with at least two characters becomes configDisk, and
                    // the tool's process is closed. The method returns true when the mutex call
                    // reports a newly created mutex; otherwise the mutex is closed and reading
                    // continues.
                    if (tmpConfigDisk != null && tmpConfigDisk.Length >= 2)
                    {
                        configDisk = tmpConfigDisk;
                        cmd.Close();

                        Mutex mutex = new Mutex(true, Guid.NewGuid().ToString(), out bool createNew);
                        if (createNew)
                        {
                            return createNew;
                        }

                        mutex.Close();
                    }
                }
                configDisk = null;
                return false;
            }
        }

        /// <summary>
        /// Launches the format tool with no arguments and does not wait for it or keep the process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopUSBFormat()
        {
            Process.Start(GetUSBFormatProcessStartInfo());
        }

        /// <summary>
        /// Joins the arguments with spaces and redirects both output streams, so callers can read
        /// the tool's responses line by line.
        /// </summary>
        private static ProcessStartInfo GetUSBFormatProcessStartInfo(params string[] args)
        {
            return new ProcessStartInfo(USBFormatPath)
            {
                WorkingDirectory = Path.GetDirectoryName(USBFormatPath),
                Arguments = string.Join(" ", args),
                WindowStyle = ProcessWindowStyle.Normal,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
        }
    }
}
