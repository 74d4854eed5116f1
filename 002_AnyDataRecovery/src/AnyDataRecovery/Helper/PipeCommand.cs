using System;
using System.IO;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Commands the engine process serves. A request is the JSON of CommandMethod; the reply is the
    /// JSON of a PipeReturnResult, whose Err_code holds a CommandResult.
    /// </summary>
    public enum Command
    {
        /// <summary>The engine writes this machine's volumes as a DiskWrapper into the scan map (ScanDataType.Devices) before it replies.</summary>
        GetDeviceInfo = 1,
        /// <summary>Data holds a ScanParam; progress, files, small-memory info and the result follow in the scan map.</summary>
        StartScan = 2,
        PauseScan = 3,
        ResumeScan = 4,
        StopScan = 5,
        /// <summary>The preview map holds a RecoveryFileInfo of Length bytes at offset 0; the engine writes the file's bytes back there, after an Int32 length.</summary>
        MemMapRecover = 6,
        /// <summary>The preview map holds the extension in UTF-16 (Length bytes); the engine writes an icon image back, after an Int32 length.</summary>
        MemMapIcon = 7,
        /// <summary>Data holds a NASCommand; the engine writes its answer (NASCommon, or NASVoumeWrapper for Enum) into the map, after an Int32 length.</summary>
        NAS = 9
    }

    public enum CommandResult
    {
        Ok = 0,
        Failed = 1,
        /// <summary>The engine did not answer.</summary>
        NoConnection = -1
    }

    /// <summary>
    /// One request: the command, the length of a request written into the map, and an optional payload
    /// in base64 (a protobuf message).
    /// </summary>
    public class CommandMethod
    {
        public int Cmd { get; set; }
        public int Length { get; set; }
        public string Data { get; set; }
    }

    /// <summary>
    /// Kinds of message the engine writes into the scan map. A map is a file (its path is passed to
    /// the engine as UseMemoryMappedFile=path) that both processes map. The scan map starts with a
    /// header of three Int32: a flag (the engine sets 1 once a message is complete, the client sets 0
    /// once it has read it, and the engine writes the next one only after that), the kind and the
    /// length of the data that follows at offset 12.
    /// </summary>
    public enum ScanDataType
    {
        /// <summary>DiskDataWrapper: a batch of found files.</summary>
        Files = 1,
        /// <summary>ProgressInfo: Progress done out of Total.</summary>
        Progress = 2,
        /// <summary>SmallMemoryInfo.</summary>
        SmallMemory = 3,
        /// <summary>ScanResult: the scan has ended (also after a stop); the last message of a scan.</summary>
        Result = 4,
        /// <summary>DiskWrapper, the answer to GetDeviceInfo.</summary>
        Devices = 5
    }

    public static class MapBufferReader
    {
        /// <summary>
        /// Reads an Int32 length and that many bytes from the stream's position; null when the length
        /// is not positive or runs past the stream.
        /// </summary>
        public static byte[] GetDataBuffer(Stream stream)
        {
            var reader = new BinaryReader(stream);
            int length = reader.ReadInt32();
            if (length <= 0 || length > stream.Length - stream.Position)
                return null;
            return reader.ReadBytes(length);
        }
    }
}
