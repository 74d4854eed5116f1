// Stand-in for the native repair engine (002's NamedPipeImageRepair, NamedPipeVideoRepair, NamedPipeDocRepair): mends what it honestly can, answers "not repaired" otherwise.
/*
 Requests carry "Method" (photo and document clients) or "DataObject" (the video client's envelope) instead of "Cmd".
 Reply: one JSON object and "\n": {"Err_code":c, "HResult":c, "Msg":"...", "Jpeg_info":"...", "ReturnData":...,
   "Width":w, "Height":h, "Duration":ms}; c = 0 done, 1 not repaired / failed, 2 not supported by this stand-in.
   A file that is not repaired gets no output file.

 Photo ({"Method":n,...}, no "Input"):
   0 {Config_dir, Log_dir, Database_name}  makes the folders.
   1 {Original, Save_name}                 a JPEG whose scan data ends without the end marker FFD9 gets one.
   3 {Reference, Corrupted_photo, Repaired_path}  the header (everything up to the scan data) of the reference photo,
                                           from the same camera, is put before the damaged photo's scan data.
   4 {Path}                                Err_code 1 when the JPEG has no end marker, else 0.
   6 {Jpeg_path}                           Jpeg_info "<width>x<height>" from the frame header.
   2 (cut photos out of a file) and 5 (super-resolution merge): not supported.
 Document ({"Method":n, "Input":...}):
   0 {Input, Output, Preview}   an Office (OOXML) zip is re-packed from the entries that can still be read (their
                                data inflates and matches its CRC); it counts as repaired when the original could not
                                be opened whole or lost entries, and [Content_Types].xml is among those kept.
   1 {Input, Output}            PDF repair: not supported.
   3 {Input}                    Err_code 0 when the file starts with "%PDF-" and holds "%%EOF", else 1.
 Video ({"Flag", "HResult", "Method":0, "DataObject":{"Method":n,...}}):
   2 {Corrupted_mp4, Output} / {Input_mkv, Output_mp4}, 3 {Corrupted_mp4, Ref_mp4, Output}: not repaired (no rebuilding).
   4 first frame, 10 audio cover: not supported (no decoder).   9 stop: acknowledged.
   6 {Video}                    Width and Height of the first picture track (tkhd) and Duration in ms (mvhd) of an MP4.
*/
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DataRecoveryEngine
{
    public static class Repair
    {
        public static bool IsRepairRequest(JObject request)
        {
            return request["Cmd"] == null && (request["Method"] != null || request["DataObject"] != null);
        }

        public static JObject Handle(JObject request)
        {
            var reply = new JObject { ["Err_code"] = 0, ["HResult"] = 0, ["Msg"] = string.Empty, ["ReturnData"] = new JObject() };
            try
            {
                if (request["DataObject"] is JObject video) return Video(reply, video);
                if (request["Input"] != null) return Document(reply, request);
                return Photo(reply, request);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return Result(reply, 1, ex.Message);
            }
        }

        static JObject Result(JObject reply, int code, string msg)
        {
            reply["Err_code"] = code;
            reply["HResult"] = code;
            reply["Msg"] = msg;
            return reply;
        }

        static JObject Photo(JObject reply, JObject r)
        {
            switch ((int)r["Method"])
            {
                case 0:
                    foreach (var key in new[] { "Config_dir", "Log_dir" })
                        if (!string.IsNullOrEmpty((string)r[key])) Directory.CreateDirectory((string)r[key]);
                    return reply;
                case 1:
                    {
                        var jpeg = Jpeg.Read((string)r["Original"]);
                        if (jpeg.ScanStart < 0) return Result(reply, 1, "not a JPEG with scan data");
                        if (jpeg.HasEnd) return Result(reply, 1, "the end marker is there; nothing this engine can mend");
                        Save((string)r["Save_name"], jpeg.Bytes.Concat(Jpeg.End).ToArray());
                        return reply;
                    }
                case 3:
                    {
                        var reference = Jpeg.Read((string)r["Reference"]);
                        var damaged = File.ReadAllBytes((string)r["Corrupted_photo"]);
                        if (reference.ScanStart < 0) return Result(reply, 1, "the reference is no readable JPEG");
                        var scan = Jpeg.FindScanData(damaged);
                        if (scan < 0) return Result(reply, 1, "no scan data found in the damaged photo");
                        var data = damaged.Skip(scan).ToList();
                        if (!Jpeg.EndsWithEnd(data)) data.AddRange(Jpeg.End);
                        Save((string)r["Repaired_path"], reference.Bytes.Take(reference.ScanStart).Concat(data).ToArray());
                        return reply;
                    }
                case 4:
                    {
                        var jpeg = Jpeg.Read((string)r["Path"]);
                        return jpeg.ScanStart >= 0 && !jpeg.HasEnd ? Result(reply, 1, "no end marker") : reply;
                    }
                case 6:
                    {
                        var jpeg = Jpeg.Read((string)r["Jpeg_path"]);
                        if (jpeg.Width == 0) return Result(reply, 1, "no frame header");
                        reply["Jpeg_info"] = jpeg.Width + "x" + jpeg.Height;
                        return reply;
                    }
                default:
                    return Result(reply, 2, "not supported by this engine");
            }
        }

        static JObject Document(JObject reply, JObject r)
        {
            var input = (string)r["Input"];
            switch ((int)r["Method"])
            {
                case 0:
                    return RepackZip(reply, input, (string)r["Output"]);
                case 3:
                    var text = Encoding.ASCII.GetString(File.ReadAllBytes(input));
                    return text.StartsWith("%PDF-") && text.Contains("%%EOF") ? reply : Result(reply, 1, "not a whole PDF");
                default:
                    return Result(reply, 2, "not supported by this engine");
            }
        }

        static JObject Video(JObject reply, JObject d)
        {
            switch ((int)d["Method"])
            {
                case 6:
                    var info = Mp4.Info(File.ReadAllBytes((string)d["Video"]));
                    if (info == null) return Result(reply, 1, "no MP4 movie header");
                    reply["Width"] = info.Item1;
                    reply["Height"] = info.Item2;
                    reply["Duration"] = info.Item3;
                    return reply;
                case 9:
                    return reply;
                case 2:
                case 3:
                    return Result(reply, 1, "this engine rebuilds no videos");
                default:
                    return Result(reply, 2, "not supported by this engine");
            }
        }

        static void Save(string path, byte[] bytes)
        {
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Walks the zip's local entries one after another (a cut-off file has no central directory) and keeps those
        /// whose data can be read whole.
        /// </summary>
        static JObject RepackZip(JObject reply, string input, string output)
        {
            var bytes = File.ReadAllBytes(input);
            bool whole;
            int listed = -1;
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                {
                    listed = zip.Entries.Count;
                    foreach (var entry in zip.Entries)
                        using (var s = entry.Open()) s.CopyTo(Stream.Null);
                }
                whole = true;
            }
            catch (Exception)
            {
                whole = false;
            }
            var kept = new List<Tuple<string, byte[]>>();
            for (int pos = 0; pos + 30 <= bytes.Length && BitConverter.ToUInt32(bytes, pos) == 0x04034b50;)
            {
                int flags = BitConverter.ToUInt16(bytes, pos + 6), method = BitConverter.ToUInt16(bytes, pos + 8);
                uint crc = BitConverter.ToUInt32(bytes, pos + 14);
                int packed = BitConverter.ToInt32(bytes, pos + 18), size = BitConverter.ToInt32(bytes, pos + 22);
                int nameLength = BitConverter.ToUInt16(bytes, pos + 26), extra = BitConverter.ToUInt16(bytes, pos + 28);
                var start = pos + 30 + nameLength + extra;
                // Sizes written after the data (flag 3) can't be walked; past the file's end the entry is cut off.
                if ((flags & 8) != 0 || packed < 0 || start + packed > bytes.Length) break;
                var name = Encoding.UTF8.GetString(bytes, pos + 30, nameLength);
                var data = Unpack(bytes, start, packed, method, size);
                if (data != null && Crc32(data) == crc) kept.Add(Tuple.Create(name, data));
                pos = start + packed;
            }
            if (whole && kept.Count == listed) return Result(reply, 1, "the document opens whole; nothing this engine can mend");
            if (!kept.Any(k => k.Item1 == "[Content_Types].xml") || kept.Count < 2) return Result(reply, 1, "too little of the document can be read");
            var folder = Path.GetDirectoryName(output);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            using (var file = new FileStream(output, FileMode.Create))
            using (var zip = new ZipArchive(file, ZipArchiveMode.Create))
                foreach (var k in kept)
                    using (var s = zip.CreateEntry(k.Item1).Open()) s.Write(k.Item2, 0, k.Item2.Length);
            reply["ReturnData"] = new JArray(kept.Select(k => k.Item1));
            return reply;
        }

        static byte[] Unpack(byte[] bytes, int start, int packed, int method, int size)
        {
            if (method == 0) return bytes.Skip(start).Take(packed).ToArray();
            if (method != 8) return null;
            try
            {
                using (var inflate = new DeflateStream(new MemoryStream(bytes, start, packed), CompressionMode.Decompress))
                using (var result = new MemoryStream())
                {
                    inflate.CopyTo(result);
                    return result.Length == size ? result.ToArray() : null;
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>
    /// The segments of a JPEG: where its scan data starts, its size, and whether the end marker follows the scan data.
    /// </summary>
    class Jpeg
    {
        public static readonly byte[] End = { 0xFF, 0xD9 };

        public byte[] Bytes;
        public int ScanStart = -1;
        public int Width, Height;
        public bool HasEnd;

        public static Jpeg Read(string path)
        {
            var jpeg = new Jpeg { Bytes = File.ReadAllBytes(path) };
            var b = jpeg.Bytes;
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return jpeg;
            for (int pos = 2; pos + 4 <= b.Length && b[pos] == 0xFF;)
            {
                var marker = b[pos + 1];
                var length = (b[pos + 2] << 8) | b[pos + 3];
                // SOF0..SOF15 except DHT (C4), JPG (C8) and DAC (CC): height and width follow the precision byte.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC && pos + 9 <= b.Length)
                {
                    jpeg.Height = (b[pos + 5] << 8) | b[pos + 6];
                    jpeg.Width = (b[pos + 7] << 8) | b[pos + 8];
                }
                if (marker == 0xDA)
                {
                    if (pos + 2 + length <= b.Length) jpeg.ScanStart = pos + 2 + length;
                    break;
                }
                pos += 2 + length;
            }
            jpeg.HasEnd = jpeg.ScanStart >= 0 && EndsWithEnd(b);
            return jpeg;
        }

        public static bool EndsWithEnd(IList<byte> b)
        {
            int last = b.Count - 1;
            while (last > 0 && b[last] == 0) last--;
            return last > 0 && b[last - 1] == 0xFF && b[last] == 0xD9;
        }

        /// <summary>
        /// Finds the start-of-scan segment by its marker where the header before it can't be walked, and gives the
        /// offset of the scan data behind it (-1 when there is none).
        /// </summary>
        public static int FindScanData(byte[] b)
        {
            for (int pos = 0; pos + 4 < b.Length; pos++)
            {
                if (b[pos] != 0xFF || b[pos + 1] != 0xDA) continue;
                var length = (b[pos + 2] << 8) | b[pos + 3];
                // Ls = 6 + 2 x components (1..4).
                if (length >= 8 && length <= 14 && length % 2 == 0 && b[pos + 4] == (length - 6) / 2 && pos + 2 + length < b.Length)
                    return pos + 2 + length;
            }
            return -1;
        }
    }

    /// <summary>
    /// Reads an MP4's boxes for its picture size and length.
    /// </summary>
    static class Mp4
    {
        public static Tuple<int, int, int> Info(byte[] b)
        {
            int width = 0, height = 0;
            long duration = -1;
            Walk(b, 0, b.Length, (type, start, end) =>
            {
                if (type == "mvhd" && end - start >= 20)
                {
                    var v1 = b[start] == 1;
                    var scale = BigEndian(b, start + (v1 ? 20 : 12), 4);
                    var length = BigEndian(b, start + (v1 ? 24 : 16), v1 ? 8 : 4);
                    if (scale > 0) duration = length * 1000 / scale;
                }
                if (type == "tkhd" && width == 0)
                {
                    // Width and height (16.16 fixed point) close the box.
                    width = (int)(BigEndian(b, end - 8, 4) >> 16);
                    height = (int)(BigEndian(b, end - 4, 4) >> 16);
                }
            });
            return duration < 0 ? null : Tuple.Create(width, height, (int)duration);
        }

        static void Walk(byte[] b, int pos, int end, Action<string, int, int> box)
        {
            while (pos + 8 <= end)
            {
                long size = BigEndian(b, pos, 4);
                var type = Encoding.ASCII.GetString(b, pos + 4, 4);
                var header = 8;
                if (size == 1 && pos + 16 <= end) { size = BigEndian(b, pos + 8, 8); header = 16; }
                else if (size == 0) size = end - pos;
                if (size < header || pos + size > end) return;
                var boxEnd = (int)(pos + size);
                if (type == "moov" || type == "trak") Walk(b, pos + header, boxEnd, box);
                else box(type, pos + header, boxEnd);
                pos = boxEnd;
            }
        }

        static long BigEndian(byte[] b, int pos, int count)
        {
            long value = 0;
            for (int i = 0; i < count; i++) value = (value << 8) | b[pos + i];
            return value;
        }
    }
}
