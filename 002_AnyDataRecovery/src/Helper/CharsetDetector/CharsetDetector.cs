/*
 * Guesses the text encoding of a byte buffer, stream or file. Each public entry point creates a
 * new private detector, pushes data through Feed in one or more chunks, then asks
 * GetDetectionResult for the answer. Feed first looks for a byte order mark in the first non-empty
 * chunk; if it finds one, it settles the result at confidence 1.0 and sets _done. Otherwise it
 * filters each chunk and passes it to a list of multibyte probers, which is created the first time
 * a chunk ends in the high-byte state. The result is the prober with the highest positive
 * confidence, or an empty detail list when none qualifies.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Helper.CharsetDetector.Core;
using Helper.CharsetDetector.Core.Probers;

namespace Helper.CharsetDetector
{
    public class CharsetDetector
    {
        /// <summary>
        /// State left by the most recent Feed call; it restarts from PureAscii on every chunk, so
        /// it describes the last chunk only, not the whole input.
        /// </summary>
        internal InputState InputState;
        /// <summary>
        /// Set once a byte order mark is found or a prober reports FoundIt; Feed then ignores
        /// further input and ReadStream stops reading.
        /// </summary>
        private bool _done;
        private bool _hasWin1252;
        /// <summary>
        /// Marks that the byte order mark check has already run, so it applies only to the first
        /// non-empty chunk.
        /// </summary>
        private bool _gotData;

        private byte _lastChar;

        private IList<CharsetProber> EscProbers
        {
            get
            {
                return _escProbers;
            }
        }

        private IList<CharsetProber> _probers;
        private IList<CharsetProber> _escProbers;
        /// <summary>
        /// Final answer, filled by the byte order mark check or, if still null, by
        /// GetDetectionResult.
        /// </summary>
        private DetectionDetail _detected;

        /// <summary>
        /// Private, so each detection runs on a new instance with an empty prober list and cleared
        /// flags.
        /// </summary>
        private CharsetDetector()
        {
        }

        public static DetectionResult DetectFromBytes(byte[] bytes)
        {
            return DetectFromBytes(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The whole range is fed in one call, so the byte order mark check sees its first bytes
        /// and the probers see all of it at once.
        /// </summary>
        public static DetectionResult DetectFromBytes(byte[] bytes, int offset, int len)
        {
            var detector = new CharsetDetector();
            detector.Feed(bytes, offset, len);
            return detector.GetDetectionResult();
        }

        public static DetectionResult DetectFromStream(Stream stream)
        {
            return DetectFromStream(stream, null);
        }

        /// <summary>
        /// maxBytesToRead limits reading by absolute stream position, not by the count read here;
        /// null means read to the end or until detection settles.
        /// </summary>
        public static DetectionResult DetectFromStream(Stream stream, long? maxBytesToRead)
        {
            var detector = new CharsetDetector();
            ReadStream(stream, maxBytesToRead, detector);
            return detector.GetDetectionResult();
        }

        private static void ReadStream(Stream stream, long? maxBytesToRead, CharsetDetector detector)
        {
            int count;
            // A non-seekable stream counts from zero, so for it the limit equals a byte count.
            long position = stream.CanSeek ? stream.Position : 0;
            var buffer = new byte[1024];
            // Once the limit is reached the requested size is zero, Read returns zero and the loop
            // ends.
            while ((count = stream.Read(buffer, 0, ShouldReadBytes(maxBytesToRead, position, buffer.Length))) > 0)
            {
                position += count;
                detector.Feed(buffer, 0, count);
                // Stop reading once a byte order mark or a prober has settled the encoding.
                if (detector._done)
                    break;
            }
        }

        /// <summary>
        /// Clamps one read to the bytes left before the limit: for example, limit 2500, position
        /// 2048 and buffer 1024 give 452, and a position of 2500 or more gives 0.
        /// </summary>
        private static int ShouldReadBytes(long? maxBytesToRead, long position, int bufferSize)
        {
            if (maxBytesToRead == null)
                return bufferSize;
            var maxReadable = maxBytesToRead - position;
            return maxReadable < 0 ? 0 : maxReadable < bufferSize ? (int)maxReadable : bufferSize;
        }

        public static DetectionResult DetectFromFile(string filePath)
        {
            var file = new FileInfo(filePath);
            // A missing or empty file gives a result whose Details is null, whereas an undetected
            // encoding gives an empty list.
            if (!file.Exists || file.Length <= 0)
            {
                return new DetectionResult();
            }
            return DetectFromFile(file);
        }

        public static DetectionResult DetectFromFile(FileInfo file)
        {
            using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
            {
                // The file is read whole into memory and detected as a single buffer.
                return DetectFromBytes(File.ReadAllBytes(file.FullName));
            }
        }

        /// <summary>
        /// Does nothing after _done or for an empty range, so chunks that arrive after a decision
        /// are ignored.
        /// </summary>
        protected virtual void Feed(byte[] buf, int offset, int len)
        {
            if (_done || len <= 0)
            {
                return;
            }

            // The four-byte UTF-32 little-endian mark FF FE 00 00 is tested before the two-byte FF
            // FE, so a UTF-32LE file is not taken for UTF-16LE; each test also checks len so that
            // a short chunk is never read past its end.
            if (!_gotData)
            {
                // If the data starts with BOM, we know it is UTF
                if (len >= 3 && buf[offset] == 0xEF && buf[offset + 1] == 0xBB && buf[offset + 2] == 0xBF)
                {
                    // EF BB BF  UTF-8 with BOM
                    _detected = new DetectionDetail(Encoding.UTF8_BOMName, 1.0f, Encoding.UTF8_BOMName);
                }
                else if (len >= 4 && buf[offset] == 0xFF && buf[offset + 1] == 0xFE && buf[offset + 2] == 0 && buf[offset + 3] == 0)
                {
                    // FF FE 00 00  UTF-32, little-endian BOM
                    _detected = new DetectionDetail("UTF-32LE", 1.0f, Encoding.UTF32LE_BOMName);
                }
                else if (len >= 4 && buf[offset] == 0 && buf[offset + 1] == 0 && buf[offset + 2] == 0xFE && buf[offset + 3] == 0xFF)
                {
                    // 00 00 FE FF  UTF-32, big-endian BOM
                    _detected = new DetectionDetail("UTF-32BE", 1.0f, Encoding.UTF32BE_BOMName);
                }
                else if (len >= 2 && buf[offset] == 0xFE && buf[offset + 1] == 0xFF)
                {
                    // FE FF  UTF-16, big endian BOM
                    _detected = new DetectionDetail("UTF-16BE", 1.0f, Encoding.UTF16BE_BOMName);
                }
                else if (len >= 2 && buf[offset] == 0xFF && buf[offset + 1] == 0xFE)
                {
                    // FF FE  UTF-16, little endian BOM
                    _detected = new DetectionDetail("UTF-16LE", 1.0f, Encoding.UTF16LE_BOMName);
                }
                else if (len >= 4 && buf[offset] == 0x00 && buf[offset + 1] == 0x00 && buf[offset + 2] == 0xFF && buf[offset + 3] == 0xFF)
                {
                    // 00 00 FF FF  UCS-4, unusual octet order BOM (2143)
                    _detected = new DetectionDetail("X-ISO-10646-UCS-4-2143", 1.0f, Encoding.X_ISO_10646_UCS_4_2143);
                }
                else if (len >= 4 && buf[offset] == 0xFF && buf[offset + 1] == 0xFF && buf[offset + 2] == 0x00 && buf[offset + 3] == 0x00)
                {
                    // FF FF 00 00  UCS-4, unusual octet order BOM (3412)
                    _detected = new DetectionDetail("X-ISO-10646-UCS-4-3412", 1.0f, Encoding.X_ISO_10646_UCS_4_3412);
                }
                // Even without a mark the check is not repeated; a chunk with no mark goes on to
                // the filter below.
                _gotData = true;
                if (_detected != null)
                {
                    _done = true;
                    return;
                }
            }

            // aBuf holds the filtered copy; it never needs more than len bytes because each input
            // byte is copied at most once, and p ends as the filtered length.
            var aBuf = new byte[len];
            int max = offset + len;
            InputState currentState = InputState.PureAscii;
            int p = 0;
            int q;

            for (q = offset; q < max; ++q)
            {
                byte c = buf[q];
                // 0xA0 is excluded here, so it is copied like ASCII without switching the state to
                // HighByte.
                if ((c & (byte)0x80) != 0 && c != (byte)0xA0)
                {
                    //  high bit => non-ascii

                    // If ISO-8859-1 or windows-1252 control characters are detected, remember it.
                    if (_hasWin1252 == false && c >= 0x80 && c <= 0x9F)
                    {
                        _hasWin1252 = true;
                    }

                    // Pass non-ascii bytes to multibyte probers.
                    aBuf[p++] = buf[q];
                    currentState = InputState.HighByte;
                }
                else if (c == 0x3C)
                {
                    // A '<' while already in EscAscii is dropped: in "<a><b>" the '>' leaves
                    // EscAscii set, so the second '<' is skipped.
                    if (currentState == InputState.EscAscii)
                    {
                        continue;
                    }

                    currentState = InputState.EscAscii;
                    aBuf[p++] = c;

                }
                else if (c == 0x3E)
                {
                    // A '>' seen before any '<' or high byte in this chunk is dropped.
                    if (currentState == InputState.PureAscii)
                    {
                        continue;
                    }

                    aBuf[p++] = c;
                    currentState = InputState.EscAscii;
                }
                else
                {
                    // For ASCII-only data, CharsetProber classes return 0.
                    aBuf[p++] = c;
                }
            }

            // The stored state is whatever the last high byte, '<' or '>' set; a high byte
            // followed later by '<' leaves EscAscii.
            InputState = currentState;
            len = p;

            if (InputState == InputState.HighByte)
            {
                // Probers are created once, only when a chunk ends in HighByte; later chunks go to
                // them whatever their state, and if they are never created every chunk is skipped
                // and the result is empty.
                if (GetProbers().Count == 0)
                {
                    // prober setup
                    GetProbers().Add(new MBCSGroupProber());
                    GetProbers().Add(new SJISProber());
                    GetProbers().Add(new EUCJPProber());
                    GetProbers().Add(new GB18030Prober());
                    GetProbers().Add(new EUCKRProber());
                    GetProbers().Add(new EUCTWProber());
                    GetProbers().Add(new Big5Prober());
                }
            }

            // Each prober gets the filtered bytes; the first one to report FoundIt ends detection,
            // and the probers after it do not see this chunk.
            foreach (var prober in GetProbers())
            {
                if (prober.DoFeed(aBuf, 0, len) == ProbingState.FoundIt)
                {
                    _done = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true if a '&lt;' appears before any byte with the high bit set, and false if a
        /// high byte comes first or neither appears.
        /// </summary>
        private bool HasTagBeforeHighByte(byte[] buf, int offset, int len)
        {
            for (int i = offset; i < offset + len; ++i)
            {
                if ((buf[i] & 0x80) != 0)
                {
                    return false;
                }
                if (buf[i] == 0x3C)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits the range at bytes with the high bit set, which are dropped, and feeds each ASCII
        /// run longer than one byte to every prober through FeedSegment; whatever follows the last
        /// split goes only to the given prober. It returns true in every case.
        /// </summary>
        private bool FilterAndFeed(byte[] buf, int offset, int len, CharsetProber prober)
        {
            byte[] newBuffer;  // Variable for detected bytes
            int newLen = 0;    // Detected length
            int max = (offset + len);
            bool keepNext = true;   // Determines to save byte or not
            int prev = offset;
            int cur;
            for (cur = offset; cur < max; cur++)
            {
                if ((buf[cur] & 0x80) != 0)
                {
                    newLen = cur - prev;
                    if (newLen > 1)
                    {
                        FeedSegment(buf, prev, newLen);
                    }

                    prev = cur + 1;
                    keepNext = true;
                }
                else if ((buf[cur] == 0x3E) && (!keepNext))
                {
                    newLen = 1;
                    FeedSegment(buf, prev, newLen);

                    prev = cur + 1;
                    keepNext = true;
                }
                else
                {
                    if (buf[cur] == 0x3C)
                    {
                        keepNext = false;
                    }
                }
            }
            if (cur > prev)
            {
                newBuffer = new byte[cur - prev];
                System.Buffer.BlockCopy(buf, prev, newBuffer, 0, cur - prev);
                prober.DoFeed(newBuffer, 0, newBuffer.Length); // DoFeed will copy bytes into internal buffer.
            }

            return true;
        }

        /// <summary>
        /// Copies the segment and appends a space byte 0x20, so probers see it followed by a
        /// separator; as in Feed, the first FoundIt sets _done and stops the loop.
        /// </summary>
        private void FeedSegment(byte[] buf, int offset, int len)
        {
            byte[] newBuf = new byte[len + 1];      // Create byte array for holding dummy space byte 0x20
            System.Buffer.BlockCopy(buf, offset, newBuf, 0, len);
            newBuf[len] = 0x20;
            foreach (var prober in GetProbers())
            {
                if (prober.DoFeed(newBuf, 0, len + 1) == ProbingState.FoundIt)
                {
                    _done = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Maps each byte to the char of the same value, so bytes 0x80 to 0xFF become U+0080 to
        /// U+00FF.
        /// </summary>
        private static string BytesToString(byte[] buf, int offset, int len)
        {
            char[] b = new char[len];
            for (int i = 0; i < len; i++)
            {
                b[i] = (char)buf[offset + i];
            }
            return new string(b);
        }

        /// <summary>
        /// Without a byte order mark, picks the prober with the highest confidence above zero;
        /// OrderByDescending is stable, so on a tie the earlier prober in the list wins, with
        /// MBCSGroupProber first. If there are no probers, or all have zero confidence,
        /// FirstOrDefault yields null and the result has an empty Details list.
        /// </summary>
        private DetectionResult GetDetectionResult()
        {
            if (_detected == null)
            {
                _detected = GetProbers()
                    .Select(prober => new DetectionDetail(prober.GetCharsetName(), prober.GetConfidence()))
                    .Where(detail => detail.Confidence > 0f)
                    .OrderByDescending(detail => detail.Confidence)
                    .FirstOrDefault();
            }

            return new DetectionResult(_detected);
        }

        /// <summary>
        /// Creates the list on first use, so callers never get null.
        /// </summary>
        internal IList<CharsetProber> GetProbers()
        {
            if (_probers == null)
            {
                _probers = new List<CharsetProber>();
            }
            return _probers;
        }
    }
}
