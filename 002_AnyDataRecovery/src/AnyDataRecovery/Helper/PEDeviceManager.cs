using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using AnyDataRecovery.Models;
using DataRecoveryParser.Common;
using DataRecoveryParser.Interop;

namespace AnyDataRecovery.Helper
{
	/// <summary>
	/// Static and shared by the whole process. Every caller sees the same device list and the same
	/// native DLL state.
	/// </summary>
	public static class PEDeviceManager
	{
		private static List<DeviceInfo> devices;

		/// <summary>
		/// Cdecl must match how DiskUtil.dll exports these functions. On x86 a mismatch unbalances
		/// the stack. The string arguments use the default ANSI marshalling.
		/// </summary>
		[DllImport("DiskUtil.dll", EntryPoint = "ActiveDrivePartition", CallingConvention = CallingConvention.Cdecl)]
		private static extern int ActiveDrivePartition(string drive);

		[DllImport("DiskUtil.dll", EntryPoint = "BurnBootableCD", CallingConvention = CallingConvention.Cdecl)]
		private static extern int BurnBootableCD(string drive, string isoPath, string volumeName, int startOption, int bootOption);

		/// <summary>
		/// The W entry point takes UTF-16, so CharSet.Unicode is needed for both the command and
		/// the StringBuilder. returnLength is the StringBuilder capacity in characters.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "mciSendStringW", CharSet = CharSet.Unicode)]
		private static extern int MciSendString(string command, StringBuilder returnString, int returnLength, IntPtr callback);

		public static List<DeviceInfo> Devices
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
			// The setter is private, so only this class can replace the list; callers get the list
			// through RefreshDevices.
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RefreshDevices()
		{
		}

		/// <summary>
		/// HandleProcessCorruptedStateExceptions lets this method catch access violations from
		/// native calls. Without it, .NET 4 ends the process on those exceptions.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		private static List<DeviceInfo> LoadDevices()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		private static List<DeviceInfo> QueryDevices()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static bool CDDVDCanWritable(string rootDirectory)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsWritableMediaType(IMAPI_MEDIA_PHYSICAL_TYPE mediaType)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		public static int BurnDVD(string targetDisk, string isoPath, out BurnErrorCode errorCode)
		{
			// Only the first character of targetDisk is used as the drive letter. A null
			// targetDisk throws NullReferenceException and an empty one throws
			// IndexOutOfRangeException.
			int num = 0;
			num = ActiveDrivePartition(targetDisk[0].ToString() + "\\");
			// For targetDisk "E:\", the burn call receives "E:". The volume label is always the
			// fixed text passed here.
			num = BurnBootableCD(targetDisk[0].ToString() + ":", isoPath, "Linux detection disk", 0, 1);
			// Only the codes listed get their own error. Any other native code, such as 1, 2 or 6,
			// falls through to IOError.
			errorCode = (num switch
			{
				0 => BurnErrorCode.None, 
				3 => BurnErrorCode.NoMedia, 
				4 => BurnErrorCode.FileNotFound, 
				5 => BurnErrorCode.UnspecifiedError, 
				7 => BurnErrorCode.PathIsDirectory, 
				-1 => BurnErrorCode.BUSY, 
				_ => BurnErrorCode.IOError, 
			});
			// Returns the raw native code, so callers can log values that the enum folds into
			// IOError.
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static int BurnUSB(DeviceInfo deviceInfo, string isoPath, out BurnErrorCode errorCode)
		{
			int result = -1;
			// An out parameter must be set before any return, so this comes before the null check.
			errorCode = BurnErrorCode.None;
			// With no device or no Root, the method returns -1 but errorCode stays None. Callers
			// must therefore check the return value and not just errorCode.
			if (deviceInfo == null || deviceInfo.Root == null)
			{
				return result;
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void OpenDVDRW()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CloseDVDRW()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeAction(object value)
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
		internal static object GetResource(int index)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyValue(object target, object value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRange(object source, int start, int length)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreEqual(object first, object second, StringComparison comparison)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddItem(object collection, object item)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCount(object collection)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concat(object first, object second)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateInstance()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValue(object source)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HasValue(object source)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBurnMode(object recorder, bool isDvdBurn)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMediaState(object recorder)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMediaType(object recorder)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSupportedMedia(IMAPI_MEDIA_PHYSICAL_TYPE mediaType)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRecorder(object format, object recorder)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetClientName(object format, object name)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlag(object target, bool value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Prepare(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Execute(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResult(object target)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReleaseObject(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRoot(object target)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Find(object source, object predicate)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToList(object source)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEmpty(object source)
		{
			return true;
		}
	}
}
