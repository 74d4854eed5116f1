/*
 * Declares two plain data classes, LogInfo and LogStartInfo. Each has private backing fields,
 * public properties and a parameterless constructor that does no setup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AnyDataRecovery.Models;

namespace AnyDataRecovery.Helper
{
	/// <summary>
	/// Describes one log source: a collect type, a file path, a process name, a subdirectory path
	/// and a version string.
	/// </summary>
	public class LogInfo
	{
		/// <summary>
		/// A plain int; because the constructor is empty, it stays 0 until assigned.
		/// </summary>
		private int collectType;

		private string filePath;

		private string processName;

		private string subDirPath;

		private string version;

		public int CollectType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string FilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string ProcessName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string SubDirPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogInfo()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckInitialized()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckReady()
		{
			return true;
		}
	}
	
	/// <summary>
	/// Holds start-up settings for logging: an upload switch stored as an int, a list of upload
	/// types, and a temporary path.
	/// </summary>
	public class LogStartInfo
	{
		private int uploadEn;

		/// <summary>
		/// The constructor does not create this list, so the field is null until a list is
		/// assigned.
		/// </summary>
		private List<string> uploadType;

		private string tempPath;

		public int UploadEn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public List<string> UploadType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public string TempPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogStartInfo()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckInitialized()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckReady()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}
	}
}
