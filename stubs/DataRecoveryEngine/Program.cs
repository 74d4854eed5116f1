// Stand-in for the native recovery engine that 002's Helper/NamedPipeBase starts: lists this machine's volumes, scans a folder's files, hands back their bytes; no carving.
/*
 Protocol (the engine is the pipe server; byte-mode pipes; one process per client subclass):

 Start:  DataRecoveryEngine.exe [-SkipPreview|-SkipScan] [-NoLog] [-ModeScan] [-RecoverPath="dir"]
           ["-UseMemoryMappedFile=path"] ["-WritePipe=name"] ["-ReadPipe=name"] ["-ScanFolder=dir"]
   Switch names are matched without case and without a leading '-' or '/'; other words (002's disk
   enumerator passes its current directory) are ignored.
   Mode: ModeScan or SkipPreview = scan engine, SkipScan = preview engine, neither = disk enumerator.
   Pipes, as the client names them: WritePipe carries its requests, ReadPipe the replies. Without
   them: AnyDataRecoveryDiskEnumWrite/-Read (disk enumerator), AnyDataRecoveryWriteScan/ReadScan,
   AnyDataRecoveryWritePreview/ReadPreview.
   Map: a named map does not cross processes under Mono, so the client backs its map with a file and
   passes its path as UseMemoryMappedFile (when that is no existing file, e.g. a handle number, the
   engine takes <RecoverPath>/Scan.map or <RecoverPath>/Preview.map). The engine maps the same file.
   ScanFolder (argument, or appSettings key "ScanFolder" in DataRecoveryEngine.exe.config): every scan
   reads this folder, whatever volume it names.
   The engine exits when the client closes its write pipe, or 60 s after start if no client connects.

 Repair requests ("Method" or "DataObject" instead of "Cmd") are answered as Repair.cs says.
 Request: one UTF-8 JSON object on the write pipe, no separator needed (objects are split by their
   braces): {"Cmd":<number or name>, "Length":<int>, "Data":"<base64>"}; Length (bytes the client
   wrote at offset 0 of the map; 0 = not given) and Data are optional.
 Reply: one JSON object and "\n" on the read pipe, shaped as 002's PipeReturnResult(<T>):
   {"Cmd":<number>,"Code":c,"Err_code":c,"Msg":"...","Data":...}, c = 0 ok, 1 failed, 2 unknown command.
   Every command is served on every pipe pair.

   1 GetDeviceInfo  Data of the reply = base64 protobuf DiskWrapper (009, DataParser.ParseDeviceInfo):
                    one Disk and one DiskPartition per ready volume of this machine (DriveInfo). The
                    scan engine also posts it into its map (message 5) before it replies (Code 1
                    when the client has not read the map's last message within 10 s).
   2 StartScan      Data = base64 protobuf ScanParam (009). The folder read is the ScanFolder option if
                    set, else ScanParam.ScanFolder, else PartitionInfo.MountPoint, else the listed
                    volume number DiskIndex (from 1).
                    ScanFileTypes (002's DiskFileType bits) keeps the files of those categories;
                    ScanSearch narrows the found files (FileTypes = extensions, FileNames/DirNames =
                    parts of names, FileMinSize/FileMaxSize when nonzero). The reply comes once the
                    scan has started; its messages then come through the map (below).
   3 PauseScan, 4 ResumeScan, 5 StopScan (a stopped scan ends with ScanResult Code 1).
   6 MemMapRecover  The client wrote a protobuf RecoveryFileInfo at offset 0 of the map (without
                    Length the engine reads its fields up to the first that is out of order). The
                    engine reads the file at SourcePath, copies it to Dest when Dest is set, and
                    writes at offset 0: int32 length (little-endian) + the file's bytes (length 0
                    when they do not fit the map and Dest took them; Code 1 otherwise).
   7 MemMapIcon     The client wrote the extension (".txt", UTF-16LE) at offset 0; the engine writes
                    int32 length + a blank 1x1 PNG there (no shell icons here).
   8 Exit           The engine answers and exits.
   9 NAS            Data = base64 protobuf NASCommand; the answer comes through the map (Nas.cs).

 Scan messages (map of the scan engine, one message at a time):
   offset 0 int32 flag: 1 = a message is waiting (set by the engine last), 0 = read (set by the client)
   offset 4 int32 type, offset 8 int32 length, offset 12 payload (protobuf, 009's models):
     1 Files        DiskDataWrapper {Uuid of the volume, File_list} -> DataParser.ParseBufferAsync/Sync;
                    each DiskFile: FullPath = SourcePath = the file's path, Size, Create_time and
                    Modify_time in Unix seconds, IsExist, ScanType FILE_INFO_FAST_SCAN, FolderType
                    from the extension (FileCategories.cs).
     2 Progress     ProgressInfo {Started/Progressing/Completed, TYPE_FAST_SCAN, Progress = folders
                    read, Total = folders to read} -> DataParser.ParseProgress
     3 SmallMemory  SmallMemoryInfo {FileCount, TotalFileSize found so far} -> ParseSmallMemoryInfo
     4 Result       ScanResult {Code 0 done, 1 stopped, -1 nothing to read} -> ParseScanResult; last.
     5 Devices      DiskWrapper, the answer to GetDeviceInfo.
*/
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DataRecoveryEngine
{
    public enum EngineCommand
    {
        GetDeviceInfo = 1,
        StartScan = 2,
        PauseScan = 3,
        ResumeScan = 4,
        StopScan = 5,
        MemMapRecover = 6,
        MemMapIcon = 7,
        Exit = 8,
        NAS = 9,
    }

    public static class Program
    {
        public static Dictionary<string, string> Options { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static int Main(string[] args)
        {
            foreach (var arg in args)
            {
                var token = arg.Trim().Trim('"');
                var eq = token.IndexOf('=');
                var key = (eq < 0 ? token : token.Substring(0, eq)).TrimStart('-', '/');
                Options[key] = eq < 0 ? string.Empty : token.Substring(eq + 1).Trim('"');
            }
            if (!Options.ContainsKey("ScanFolder") && !string.IsNullOrEmpty(ConfigurationManager.AppSettings["ScanFolder"]))
                Options["ScanFolder"] = ConfigurationManager.AppSettings["ScanFolder"];

            var mode = Options.ContainsKey("ModeScan") || Options.ContainsKey("SkipPreview") ? "Scan" : Options.ContainsKey("SkipScan") ? "Preview" : "DiskEnum";
            var writePipe = Option("WritePipe") ?? (mode == "DiskEnum" ? "AnyDataRecoveryDiskEnumWrite" : "AnyDataRecoveryWrite" + mode);
            var readPipe = Option("ReadPipe") ?? (mode == "DiskEnum" ? "AnyDataRecoveryDiskEnumRead" : "AnyDataRecoveryRead" + mode);

            using (var input = new NamedPipeServerStream(writePipe, PipeDirection.InOut, 1, PipeTransmissionMode.Byte))
            using (var output = new NamedPipeServerStream(readPipe, PipeDirection.InOut, 1, PipeTransmissionMode.Byte))
            {
                // A client that never comes would leave the engine behind.
                var watchdog = new Timer(_ => { if (!input.IsConnected || !output.IsConnected) Environment.Exit(3); }, null, 60000, Timeout.Infinite);
                input.WaitForConnection();
                output.WaitForConnection();
                watchdog.Dispose();
                // Connected pipes need no socket files (Unix): none is left behind, however the engine ends.
                foreach (var name in new[] { writePipe, readPipe }) File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + name));

                var engine = new Engine(mode);
                try
                {
                    foreach (var request in ReadRequests(input))
                    {
                        var reply = engine.Handle(request);
                        var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None) + "\n");
                        output.Write(bytes, 0, bytes.Length);
                        output.Flush();
                        if ((int?)reply["Cmd"] == (int)EngineCommand.Exit) break;
                    }
                }
                catch (IOException)
                {
                }
            }
            // The client has gone: a scan still running ends with the process.
            Environment.Exit(0);
            return 0;
        }

        public static string Option(string key)
        {
            return Options.TryGetValue(key, out var value) && value.Length > 0 ? value : null;
        }

        /// <summary>
        /// Splits the byte stream into JSON objects by counting braces outside strings.
        /// </summary>
        static IEnumerable<JObject> ReadRequests(Stream input)
        {
            var buffer = new byte[4096];
            var pending = new MemoryStream();
            int depth = 0;
            bool inString = false, escaped = false;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                {
                    var b = buffer[i];
                    if (depth == 0 && b != '{') continue;
                    pending.WriteByte(b);
                    if (inString)
                    {
                        if (escaped) escaped = false;
                        else if (b == '\\') escaped = true;
                        else if (b == '"') inString = false;
                    }
                    else if (b == '"') inString = true;
                    else if (b == '{') depth++;
                    else if (b == '}' && --depth == 0)
                    {
                        JObject request = null;
                        try
                        {
                            request = JObject.Parse(Encoding.UTF8.GetString(pending.ToArray()));
                        }
                        catch (JsonException ex)
                        {
                            Console.Error.WriteLine("bad request: " + ex.Message);
                        }
                        pending.SetLength(0);
                        if (request != null) yield return request;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Answers the requests of one client.
    /// </summary>
    public class Engine
    {
        // A 1x1 transparent PNG: the stand-in has no shell icons to hand out.
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        readonly string _mode;
        MemoryMappedFile _map;
        MemoryMappedViewAccessor _view;
        Scanner _scanner;

        public Engine(string mode)
        {
            _mode = mode;
        }

        public JObject Handle(JObject request)
        {
            if (Repair.IsRepairRequest(request)) return Repair.Handle(request);
            var cmdToken = request["Cmd"];
            int cmd = 0;
            if (cmdToken != null && cmdToken.Type == JTokenType.Integer) cmd = (int)cmdToken;
            else if (cmdToken != null && Enum.TryParse((string)cmdToken, true, out EngineCommand named)) cmd = (int)named;
            var reply = new JObject { ["Cmd"] = cmd, ["Code"] = 0, ["Err_code"] = 0, ["Msg"] = string.Empty, ["Data"] = null };
            try
            {
                var data = request["Data"]?.Type == JTokenType.String ? Convert.FromBase64String((string)request["Data"]) : null;
                var length = (int?)request["Length"] > 0 ? (int?)request["Length"] : null;
                switch ((EngineCommand)cmd)
                {
                    case EngineCommand.GetDeviceInfo:
                        var devices = DataRecoveryParser.Helper.SerializableHelper.Serialize(Volumes.List());
                        if (_mode == "Scan" && !Scanner.Post(View(), Scanner.Devices, devices, 10000)) return Fail(reply, 1, "the map was not read");
                        reply["Data"] = Convert.ToBase64String(devices);
                        break;
                    case EngineCommand.StartScan:
                        if (_scanner != null && !_scanner.Finished) return Fail(reply, 1, "a scan is running");
                        _scanner = new Scanner(View(), data);
                        _scanner.Start();
                        break;
                    case EngineCommand.PauseScan:
                        _scanner?.Pause();
                        break;
                    case EngineCommand.ResumeScan:
                        _scanner?.Resume();
                        break;
                    case EngineCommand.StopScan:
                        _scanner?.Stop();
                        break;
                    case EngineCommand.MemMapRecover:
                        return Recover(reply, length);
                    case EngineCommand.MemMapIcon:
                        var view = View();
                        var chars = ReadMap(view, length ?? 64);
                        var extension = Encoding.Unicode.GetString(chars, 0, chars.Length & ~1);
                        if (length == null) extension = new string(extension.TakeWhile((c, i) => (c < 128 && char.IsLetterOrDigit(c)) || (i == 0 && c == '.')).ToArray());
                        WriteMap(view, BlankPng);
                        reply["Msg"] = extension;
                        break;
                    case EngineCommand.Exit:
                        break;
                    case EngineCommand.NAS:
                        WriteMap(View(), Nas.Answer(data));
                        break;
                    default:
                        return Fail(reply, 2, "unknown command " + cmdToken);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return Fail(reply, 1, ex.Message);
            }
            return reply;
        }

        static JObject Fail(JObject reply, int code, string msg)
        {
            reply["Code"] = code;
            reply["Err_code"] = code;
            reply["Msg"] = msg;
            return reply;
        }

        JObject Recover(JObject reply, int? length)
        {
            var view = View();
            var request = ReadMap(view, length ?? (int)Math.Min(view.Capacity, 1 << 20));
            var size = length ?? ProtoPrefixLength(request);
            var info = DataRecoveryParser.Helper.SerializableHelper.Derialize<DataRecoveryParser.Models.RecoveryFileInfo>(request.Take(size).ToArray());
            if (info == null || !File.Exists(info.SourcePath)) return Fail(reply, 1, "no such file: " + info?.SourcePath);
            if (!string.IsNullOrEmpty(info.Dest))
            {
                var folder = Path.GetDirectoryName(info.Dest);
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                if (!string.Equals(Path.GetFullPath(info.Dest), Path.GetFullPath(info.SourcePath), StringComparison.OrdinalIgnoreCase))
                    File.Copy(info.SourcePath, info.Dest, true);
            }
            var fits = new FileInfo(info.SourcePath).Length <= view.Capacity - 4;
            if (!fits && string.IsNullOrEmpty(info.Dest)) return Fail(reply, 1, "the file does not fit the map");
            WriteMap(view, fits ? File.ReadAllBytes(info.SourcePath) : new byte[0]);
            return reply;
        }

        /// <summary>
        /// The length of the protobuf message at the start of the buffer: its fields come in rising
        /// order, so the first field number that falls (or a zero or broken key) ends it.
        /// </summary>
        static int ProtoPrefixLength(byte[] buffer)
        {
            int pos = 0, end = 0, lastField = 0;
            try
            {
                while (pos < buffer.Length)
                {
                    var key = ReadVarint(buffer, ref pos);
                    var field = (int)(key >> 3);
                    if (key == 0 || field < lastField) break;
                    switch (key & 7)
                    {
                        case 0: ReadVarint(buffer, ref pos); break;
                        case 1: pos += 8; break;
                        case 2: var length = (int)ReadVarint(buffer, ref pos); pos += length; break;
                        case 5: pos += 4; break;
                        default: return end;
                    }
                    if (pos > buffer.Length) break;
                    lastField = field;
                    end = pos;
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
            return end;
        }

        static ulong ReadVarint(byte[] buffer, ref int pos)
        {
            ulong value = 0;
            for (int shift = 0; ; shift += 7)
            {
                var b = buffer[pos++];
                value |= (ulong)(b & 0x7f) << shift;
                if ((b & 0x80) == 0 || shift > 63) return value;
            }
        }

        static byte[] ReadMap(MemoryMappedViewAccessor view, int count)
        {
            var bytes = new byte[Math.Max(0, Math.Min(count, (int)Math.Min(view.Capacity, int.MaxValue)))];
            view.ReadArray(0, bytes, 0, bytes.Length);
            return bytes;
        }

        static void WriteMap(MemoryMappedViewAccessor view, byte[] bytes)
        {
            view.Write(0, bytes.Length);
            view.WriteArray(4, bytes, 0, bytes.Length);
            view.Flush();
        }

        /// <summary>
        /// Maps the file behind the client's map (see the top of this file).
        /// </summary>
        MemoryMappedViewAccessor View()
        {
            if (_view != null) return _view;
            var path = Program.Option("UseMemoryMappedFile");
            if (path == null || !File.Exists(path)) path = Path.Combine(Program.Option("RecoverPath") ?? Environment.CurrentDirectory, _mode + ".map");
            if (!File.Exists(path)) throw new FileNotFoundException("no map file", path);
            var stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            _map = MemoryMappedFile.CreateFromFile(stream, null, 0, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
            _view = _map.CreateViewAccessor();
            return _view;
        }
    }
}
