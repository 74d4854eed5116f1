using System.IO.Pipes;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ExceptionServices;

using DataRecoveryParser.DocParser;

namespace AnyDataRecovery.Helper
{
	/// <summary>
	/// Client for the helper process named by ProcessName. Requests and replies use two separate
	/// pipes, given by WritePipeName and ReadPipeName.
	/// </summary>
	public class NamedPipeDocRepair : AnyDataRecovery.Helper.NamedPipeBase
	{
		/// <summary>
		/// Static lock object, so one lock covers the single shared docrepair_ instance.
		/// </summary>
		static readonly object locker_ = new object();

		static NamedPipeDocRepair docrepair_ = null;


		public override string ProcessName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
		}

		public override string WritePipeName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
		}

		public override string ReadPipeName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
		}

		public override string Arguments {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
		}

		public static NamedPipeDocRepair Instance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
		}

		/// <summary>
		/// Private, so callers reach the client only through Instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private NamedPipeDocRepair() : base()
		{
		}

		/// <summary>
		/// isPreview defaults to false, so callers that omit it send a non-preview request.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int RepairDoc(string intput, string output, bool isPreview = false)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int RepairPdf(string intput, string output)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsNormalPdfFile(string intput)
		{
			return true;
		}
	}

	/// <summary>
	/// Request to check one input file. It carries no output path, and its method code starts at 3,
	/// apart from the pdf (1) and doc (0) requests.
	/// </summary>
	public class RepairCheckMethod
	{
		int method = 3;

		string filePath = string.Empty;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairCheckMethod()
		{
		}
	}

	public class RepairPdfMethod
	{
		int method = 1;

		string filePath = string.Empty;

		string fatherPath = string.Empty;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public string Output {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairPdfMethod()
		{
		}
	}

	/// <summary>
	/// Doc request with source and target paths and a preview flag that starts false.
	/// </summary>
	public class RepairDocMethod
	{
		int method = 0;

		string docFilePath = string.Empty;

		string docRepairPath = string.Empty;

		bool isPreview = false;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public string Output {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		public bool Preview {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairDocMethod()
		{
		}
	}
}
