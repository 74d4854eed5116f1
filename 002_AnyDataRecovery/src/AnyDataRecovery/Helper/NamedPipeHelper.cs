/*
 * Sends document-repair requests to a separate process over named pipes and turns each reply into
 * a status code. The single instance comes from Instance, and its pipe names add "DocRepair" to
 * the base class names. Each public method builds one of the request classes below, serializes it
 * to JSON and passes it to the inherited SendRepairRequest. It then reads the first string in the
 * reply list. The request classes carry no logic; their public property names become the JSON
 * keys.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace AnyDataRecovery.Helper
{
	public class NamedPipeDocRepair : AnyDataRecovery.Helper.NamedPipeBase
	{
		/// <summary>
		/// Lock object that stops two threads from each building an instance when they first read
		/// Instance together.
		/// </summary>
		static readonly object locker_ = new object();

		static NamedPipeDocRepair docrepair_ = null;


		public override string ProcessName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return "DocRepair";
			}
		}

		/// <summary>
		/// Example: if the base name were "Pipe_", the write pipe here would be "Pipe_DocRepair";
		/// ReadPipeName below follows the same rule.
		/// </summary>
		public override string WritePipeName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return base.WritePipeName + "DocRepair";
			}
		}

		public override string ReadPipeName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return base.ReadPipeName + "DocRepair";
			}
		}

		/// <summary>
		/// Empty string, so no command-line arguments are passed through this property.
		/// </summary>
		public override string Arguments {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return "";
			}
		}

		public static NamedPipeDocRepair Instance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				// The outer null check skips the lock once the instance exists; the inner check
				// stops a second thread that also saw null from creating another instance.
				if (docrepair_ == null)
				{
					lock (locker_)
					{
						if (docrepair_ == null)
						{
							docrepair_ = new NamedPipeDocRepair();
						}
					}
				}
				return docrepair_;
			}
		}

		/// <summary>
		/// Private, so Instance is the only way to get an object of this class.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private NamedPipeDocRepair() : base()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int RepairDoc(string intput, string output, bool isPreview = false)
		{
			// The JSON keys are Method, Input, Output and Preview, taken from the public property
			// names, so renaming a property changes what the other process receives.
			var res = SendRepairRequest(JsonConvert.SerializeObject(new RepairDocMethod { Input = intput, Output = output, Preview = isPreview }));
			// An empty reply gives -1. Otherwise the first element is parsed, so "0" gives 0, and
			// a non-numeric first element makes int.Parse throw FormatException.
			return res.Count > 0 ? int.Parse(res[0]) : -1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int RepairPdf(string intput, string output)
		{
			var res = SendRepairRequest(JsonConvert.SerializeObject(new RepairPdfMethod { Input = intput, Output = output }));
			return res.Count > 0 ? int.Parse(res[0]) : -1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsNormalPdfFile(string intput)
		{
			var res = SendRepairRequest(JsonConvert.SerializeObject(new RepairCheckMethod { Input = intput }));
			// True only when the first reply element parses to 0; an empty reply gives false, and
			// a non-numeric one throws instead of returning.
			return res.Count > 0 && int.Parse(res[0]) == 0;
		}
	}

	public class RepairCheckMethod
	{
		/// <summary>
		/// Defaults to DocRepairMethod.CHECK_PDF_AND_AI, sent as its integer value.
		/// </summary>
		int method = (int)DocRepairMethod.CHECK_PDF_AND_AI;

		string filePath = string.Empty;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return method;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				method = value;
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return filePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				filePath = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairCheckMethod()
		{
		}
	}

	public class RepairPdfMethod
	{
		/// <summary>
		/// Sent as Method unless a caller sets another value.
		/// </summary>
		int method = 1;

		string filePath = string.Empty;

		string outputPath = string.Empty;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return method;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				method = value;
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return filePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				filePath = value;
			}
		}

		public string Output {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return outputPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				outputPath = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairPdfMethod()
		{
		}
	}

	public class RepairDocMethod
	{
		/// <summary>
		/// Defaults to DocRepairMethod.NEW_OFFICE as an integer; RepairDoc leaves it unchanged.
		/// </summary>
		int method = (int)DocRepairMethod.NEW_OFFICE;

		string docFilePath = string.Empty;

		string docRepairPath = string.Empty;

		bool isPreview = false;

		public int Method {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return method;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				method = value;
			}
		}

		public string Input {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return docFilePath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				docFilePath = value;
			}
		}

		public string Output {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return docRepairPath;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				docRepairPath = value;
			}
		}

		public bool Preview {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return isPreview;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				isPreview = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepairDocMethod()
		{
		}
	}
}
