/*
 * Holds the state and settings of a single scan client that talks to a scan process over named
 * pipes and a memory-mapped file. Callers subscribe to progress and small-memory notifications
 * through custom event accessors, which store the handlers in private delegate fields. Scan
 * bookkeeping such as partition index and count, last progress and feature flags is read and set
 * through plain properties. Pipe and process names get a Scan suffix, and the arguments start with
 * SkipPreview and ModeScan. Dispose stops the client, cancels the token source, releases the base
 * pipe and the map, and clears the native handles.
 */
using DataRecoveryParser;
using DataRecoveryParser.Models;
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;
using DataRecoveryParser.Helper;

namespace AnyDataRecovery.Helper
{
    public partial class NamedPipeDiskScan : NamedPipeBase
    {

        #region Properties
        public event Action<double> ScanProgressChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Delegate.Combine with a null field simply returns the new handler. Adding the
                // same handler twice registers it twice, and Remove takes out only its last
                // occurrence.
                scanProgressChanged = (Action<double>)Delegate.Combine(scanProgressChanged, value);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                scanProgressChanged = (Action<double>)Delegate.Remove(scanProgressChanged, value);
            }
        }
        public event Action<ulong, ulong> ScanSmallMemoryInfoChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                scanSmallMemoryInfoChanged = (Action<ulong, ulong>)Delegate.Combine(scanSmallMemoryInfoChanged, value);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                scanSmallMemoryInfoChanged = (Action<ulong, ulong>)Delegate.Remove(scanSmallMemoryInfoChanged, value);
            }
        }
        /// <summary>
        /// Plain flag with no side effect here; setting it does not change the arguments built
        /// below.
        /// </summary>
        public bool EnableSmallMemory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return enableSmallMemory;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableSmallMemory = value;
            }
        }
        public int ScanPartitionIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return scanPartitionIndex;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                scanPartitionIndex = value;
            }
        }
        /// <summary>
        /// Stored as a double while ScanPartitionIndex is an int. Nothing here checks that the
        /// count is non-zero or not below the index.
        /// </summary>
        public double ScanPartitionCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return scanPartitionCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                scanPartitionCount = value;
            }
        }
        public bool HasFastScan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hasFastScan;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hasFastScan = value;
            }
        }
        /// <summary>
        /// Only stores the value; no range is enforced and no event is raised when it changes.
        /// </summary>
        public double LastProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return lastProgress;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lastProgress = value;
            }
        }
        public bool IsSupportMP4SearchScan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSupportMP4SearchScan;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isSupportMP4SearchScan = value;
            }
        }
        public override string ProcessName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The Scan suffix keeps this client's process and pipe names apart from the base
                // names and from the Preview client's.
                return base.ProcessName + "Scan";
            }
        }
        public override string WritePipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.WritePipeName + "Scan";
            }
        }
        public override string ReadPipeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.ReadPipeName + "Scan";
            }
        }
        /// <summary>
        /// Same layout as the preview arguments, plus SkipPreview and ModeScan.
        /// </summary>
        public override string Arguments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Produces, for example, SkipPreview NoLog ModeScan RecoverPath="<run-time dir>"
                // "UseMemoryMappedFile=<map path>", with each key taken from ProductInfo.
                // SkipPreview takes the place of the preview client's SkipScan.
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(ProductInfo.SkipPreview);
                stringBuilder.Append(" ");
                stringBuilder.Append(ProductInfo.NoLog);
                stringBuilder.Append(" ");
                stringBuilder.Append(ProductInfo.ModeScan);
                stringBuilder.Append(" ");
                stringBuilder.Append(ProductInfo.RecoverPath);
                stringBuilder.Append("=");
                stringBuilder.Append("\"");
                stringBuilder.Append(PathHelper.RunTimeDirectory);
                stringBuilder.Append("\" ");
                stringBuilder.Append("\"");
                stringBuilder.Append(ProductInfo.UseMemoryMappedFile);
                stringBuilder.Append("=");
                stringBuilder.Append(MapPath);
                stringBuilder.Append("\"");
                return stringBuilder.ToString();
            }
        }
        public override uint ReveiveBufferSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 4080u;
            }
        }
        public static NamedPipeDiskScan Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This lock is a static field of this class, separate from the preview client's,
                // so the two singletons are created independently.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new NamedPipeDiskScan();
                    }
                }
                return instance;
            }
        }
        #endregion

        #region PublicMethod
        /// <summary>
        /// Construction does no pipe or map setup; unlike the preview client, it does not call
        /// InitPipe.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NamedPipeDiskScan()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAllEvent()
        {
            // Clears only the two event delegates; the public ScanCompleted field keeps its
            // handler.
            scanProgressChanged = null;
            scanSmallMemoryInfoChanged = null;
        }
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            try
            {
                // Stop runs before the token source is cancelled and before the base pipe is
                // released. Any exception is swallowed, so once one step throws, the later steps
                // are skipped.
                Stop();
                cancellationTokenSource?.Cancel();
                // Dropping the reference means a second Dispose skips the cancel through the
                // null-conditional.
                cancellationTokenSource = null;
                base.Dispose();
                memoryMappedFile?.Dispose();
                viewStream?.Dispose();
                memoryMappedFile = null;
                viewStream = null;
                // Zeroing the handles makes them read as unset afterwards.
                processHandle = IntPtr.Zero;
                eventHandle = IntPtr.Zero;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Fields
        private Action<double> scanProgressChanged;
        private Action<ulong, ulong> scanSmallMemoryInfoChanged;
        /// <summary>
        /// A public delegate field rather than an event, so callers can assign or invoke it
        /// directly, and RemoveAllEvent does not clear it.
        /// </summary>
        public Action<int> ScanCompleted;
        private bool enableSmallMemory;
        private int scanPartitionIndex;
        private double scanPartitionCount;
        private bool hasFastScan;
        private double lastProgress;
        private bool isSupportMP4SearchScan;
        private MemoryMappedFile memoryMappedFile;
        private MemoryMappedViewStream viewStream;
        private CancellationTokenSource cancellationTokenSource;
        private readonly object syncLock = new object();
        /// <summary>
        /// Marked volatile so reads on one thread see writes from another without a lock.
        /// </summary>
        private volatile IntPtr processHandle;
        private volatile IntPtr eventHandle;
        private DateTime scanStartTime;
        private GAHighCluster highClusterInfo;
        /// <summary>
        /// Static and shared by the whole class; Instance takes it to create the singleton.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static NamedPipeDiskScan instance;
        #endregion
    }
}
