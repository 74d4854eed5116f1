using Apple;
using DiskRecovery;
using DllWrapper.Weblog;
using MuDo;
using RawFileParser;
using Parser.AgentHelper;
using Parser.Enums;
using Parser.Helper;
using Parser.Models;
using RegisterAndLog;

namespace AnyDataRecovery.Helper
{
    public class JpegScanMultiResult : PipeReturnResult
    {
        /// <summary>
        /// Number of JPEG images found by a multi-photo scan.
        /// </summary>
        public int Jpeg_count { get; set; }

    }
}
