/*
 * Finds the removable drives and the writable disc drives that can take a bootable image, and
 * writes an ISO image to either kind. RefreshDevices rebuilds the cached Devices list. It scans
 * the system drives and uses IMAPI2, bound late through COM, to check whether an optical drive
 * holds writable media. BurnDVD hands the job to the disc library and turns its numeric result
 * into a BurnErrorCode. BurnUSB opens the ISO with DiscUtils and copies each file in it onto the
 * drive's root. OpenDVDRW and CloseDVDRW move the tray through MCI commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using AnyDataRecovery.Models;
using DiscUtils.Iso9660;

namespace AnyDataRecovery.Helper
{
	public static class PEDeviceManager
	{
		/// <summary>
		/// Null until RefreshDevices first runs; after that it always holds a list, possibly an
		/// empty one.
		/// </summary>
		private static List<DeviceInfo> devices;

		/// <summary>
		/// The disc library DiskUtil (its stand-in under stubs/DiskUtil) activates the partition and
		/// burns the image.
		/// </summary>
		private static int ActiveDrivePartition(string drive) => DiskUtil.Exports.ActiveDrivePartition(drive);

		private static int BurnBootableCD(string drive, string isoPath, string volumeName, int startOption, int bootOption) => DiskUtil.Exports.BurnBootableCD(drive, isoPath, volumeName, startOption, bootOption);

		/// <summary>
		/// The Unicode MCI entry point in winmm.dll. It is used here only to open and close the
		/// optical drive door.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "mciSendStringW", CharSet = CharSet.Unicode)]
		private static extern int MciSendString(string command, StringBuilder returnString, int returnLength, IntPtr callback);

		public static List<DeviceInfo> Devices
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return devices;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				devices = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RefreshDevices()
		{
			// Replaces the whole list, so a caller still holding the old list keeps its snapshot
			// unchanged.
			Devices = LoadDevices();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		private static List<DeviceInfo> LoadDevices()
		{
			try
			{
				return QueryDevices();
			}
			catch (Exception)
			{
				// Any failure during the scan gives an empty list, so callers see "no devices"
				// instead of an exception.
				return new List<DeviceInfo>();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		private static List<DeviceInfo> QueryDevices()
		{
			// The removable drives that are ready, and the disc writers holding writable media.
			List<DeviceInfo> list = new List<DeviceInfo>();
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				// Every removable drive counts as a USB target; no bus check is made.
				bool isUSB = drive.DriveType == DriveType.Removable;
				// A removable drive is kept only when it is ready. Any other drive is kept only
				// when it is an optical drive with writable media. For example, a fixed C:\ drive
				// is neither, so it is skipped; an optical drive with a blank CD-R passes.
				if (isUSB ? !drive.IsReady : drive.DriveType != DriveType.CDRom || !CDDVDCanWritable(drive.RootDirectory.FullName))
				{
					continue;
				}
				// The volume label is used as the name only when the drive is ready and the label
				// is not empty; otherwise the name is the drive name, such as "E:\". A drive that
				// is not ready reports a total space of 0.
				list.Add(new DeviceInfo
				{
					DeviceName = drive.IsReady && !string.IsNullOrEmpty(drive.VolumeLabel) ? drive.VolumeLabel : drive.Name,
					RootDirectory = drive.RootDirectory.FullName,
					TotalSpace = drive.IsReady ? drive.TotalSize : 0,
					IsUSB = isUSB
				});
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static bool CDDVDCanWritable(string rootDirectory)
		{
			// IMAPI2, late bound: the recorder whose volume is this root, and the media in it.
			Type masterType = Type.GetTypeFromProgID("IMAPI2.MsftDiscMaster2");
			// No ProgID means IMAPI2 is not registered on the system, so no drive can be checked
			// and the method returns false.
			if (masterType == null)
			{
				return false;
			}
			try
			{
				dynamic master = Activator.CreateInstance(masterType);
				// Enumerating the master object yields the unique ID string of each recorder on
				// the system.
				foreach (string recorderId in master)
				{
					dynamic recorder = Activator.CreateInstance(Type.GetTypeFromProgID("IMAPI2.MsftDiscRecorder2"));
					recorder.InitializeDiscRecorder(recorderId);
					// A recorder can list several mount paths; any one of them can match the root.
					foreach (string volume in recorder.VolumePathNames)
					{
						// The match ignores case, so "e:\" matches "E:\". The first recorder that
						// matches decides the result.
						if (string.Equals(volume, rootDirectory, StringComparison.OrdinalIgnoreCase))
						{
							dynamic format = Activator.CreateInstance(Type.GetTypeFromProgID("IMAPI2.MsftDiscFormat2Data"));
							format.Recorder = recorder;
							// The data-format object reports the physical type of the media now in
							// the recorder, and only the types listed below count as writable.
							return IsWritableMediaType((IMAPI_MEDIA_PHYSICAL_TYPE)format.CurrentPhysicalMediaType);
						}
					}
				}
			}
			catch (COMException)
			{
				// No media in the drive, or the drive can't be asked.
			}
			// Reached when no recorder owns this root, or when a COMException was thrown. Any
			// other exception type is not caught here.
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsWritableMediaType(IMAPI_MEDIA_PHYSICAL_TYPE mediaType)
		{
			// The recordable and rewritable CD, DVD and BD types count as writable. Every other
			// type, including read-only and unknown media, gives false.
			switch (mediaType)
			{
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDR:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_CDRW:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDRAM:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSR_DUALLAYER:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHRW:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDDASHR_DUALLAYER:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_DVDPLUSRW_DUALLAYER:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDR:
				case IMAPI_MEDIA_PHYSICAL_TYPE.IMAPI_MEDIA_TYPE_BDRE:
					return true;
				default:
					return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		public static int BurnDVD(string targetDisk, string isoPath, out BurnErrorCode errorCode)
		{
			// Only the first character of targetDisk is used, as a drive letter. For "E:\" the
			// partition call receives "E\"; an empty string throws IndexOutOfRangeException.
			int resultCode = ActiveDrivePartition(targetDisk[0].ToString() + "\\");
			// This call's result overwrites the previous one, so the returned code and the error
			// code reflect only the burn.
			resultCode = BurnBootableCD(targetDisk[0].ToString() + ":", isoPath, "Linux detection disk", 0, 1);
			// The library's codes map as listed; any code not listed maps to IOError (for example,
			// 6 gives IOError). The raw code is still returned.
			errorCode = (resultCode switch
			{
				0 => BurnErrorCode.None, 
				3 => BurnErrorCode.NoMedia, 
				4 => BurnErrorCode.FileNotFound, 
				5 => BurnErrorCode.UnspecifiedError, 
				7 => BurnErrorCode.PathIsDirectory, 
				-1 => BurnErrorCode.BUSY, 
				_ => BurnErrorCode.IOError, 
			});
			return resultCode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static int BurnUSB(DeviceInfo deviceInfo, string isoPath, out BurnErrorCode errorCode)
		{
			// -1 is returned for every failure; only a fully completed copy returns 0.
			int result = -1;
			errorCode = BurnErrorCode.None;
			// A missing device or root returns -1 with the error code still None.
			if (deviceInfo == null || deviceInfo.RootDirectory == null)
			{
				return result;
			}
			// The directory check comes before the file check, so a folder path reports
			// PathIsDirectory and not FileNotFound.
			if (Directory.Exists(isoPath))
			{
				errorCode = BurnErrorCode.PathIsDirectory;
				return result;
			}
			if (!File.Exists(isoPath))
			{
				errorCode = BurnErrorCode.FileNotFound;
				return result;
			}
			// A missing root directory on the target means no usable media is present.
			if (!Directory.Exists(deviceInfo.RootDirectory))
			{
				errorCode = BurnErrorCode.NoMedia;
				return result;
			}
			// The image's files are written onto the drive as they are (without ISO 9660's "." after a
			// name with no extension); the drive is not formatted.
			FileStream isoStream = null;
			CDReader reader;
			try
			{
				isoStream = File.OpenRead(isoPath);
				// The flags turn on Joliet long names and hide the ";1"-style version suffixes of
				// ISO 9660 file names.
				reader = new CDReader(isoStream, true, true);
			}
			catch (Exception)
			{
				// The using block below has not begun yet, so the stream must be disposed here
				// when the reader cannot be built.
				isoStream?.Dispose();
				errorCode = BurnErrorCode.Unzipfail;
				return result;
			}
			using (isoStream)
			{
				try
				{
					// Lists every file in the image, at any depth, starting from the image root.
					foreach (string file in reader.GetFiles("", "*.*", SearchOption.AllDirectories))
					{
						// Leading separators are trimmed because Path.Combine would treat a rooted
						// second part as the whole path and drop the drive root. For example,
						// "\EFI\BOOT\BOOTX64.EFI." becomes "EFI\BOOT\BOOTX64.EFI" under "F:\".
						string target = Path.Combine(deviceInfo.RootDirectory, file.Replace('\\', Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar).TrimEnd('.'));
						// Creates each parent folder before the file is written; File.Create below
						// overwrites any file already there.
						Directory.CreateDirectory(Path.GetDirectoryName(target));
						using (Stream source = reader.OpenFile(file, FileMode.Open))
						using (FileStream destination = File.Create(target))
						{
							source.CopyTo(destination);
						}
					}
				}
				catch (Exception)
				{
					// Files already copied before the failure stay on the drive.
					errorCode = BurnErrorCode.IOError;
					return result;
				}
			}
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void OpenDVDRW()
		{
			// The command goes to the default cdaudio device, and its return code is ignored.
			MciSendString("set cdaudio door open", null, 0, IntPtr.Zero);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CloseDVDRW()
		{
			// Closes the tray of the same default cdaudio device; failures are ignored here too.
			MciSendString("set cdaudio door closed", null, 0, IntPtr.Zero);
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
