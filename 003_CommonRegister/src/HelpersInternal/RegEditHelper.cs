/*
 * Reads and writes values under HKLM and forces the 64-bit registry view on 64-bit Windows, so a
 * 32-bit process is not redirected to the 32-bit view. Plain values use GetRegistryData,
 * SetRegistryData and DeleteRegistryData. A device list is kept as value names encrypted with
 * ConvertHelper.AesEncrypt, each set to true, and read back by decrypting the names. Each read or
 * write method catches and logs exceptions, so a failure shows up as an empty result or no change.
 */
using CommonRegister.Helpers;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonRegister.HelpersInternal
{
	class RegEditHelper
	{
		internal readonly static string ReginfoKey = "RegInfo";
		internal static string ProductInfoPath
		{
			get
			{
				// The path is relative to HKLM and built from Brand and Product in
				// ResourceDictionaryHelper.ProductInfo.
				return $@"SoftWare\{ResourceDictionaryHelper.ProductInfo.Brand}\{ResourceDictionaryHelper.ProductInfo.Product}";
			}
		}
		static RegistryKey MyLocalMachine
		{
			get
			{
				// A 64-bit process already sees the 64-bit view. Only a 32-bit process on 64-bit
				// Windows needs OpenBaseKey with Registry64.
				if (Environment.Is64BitOperatingSystem)
				{
					if (Environment.Is64BitProcess)
					{
						return Registry.LocalMachine;
					}
					return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
				}
				return Registry.LocalMachine;
			}
		}

		public static string GetRegistryData(string path, string name)
		{
			string str = string.Empty;
			// Returns empty when the key is missing or on any exception, including a missing
			// value, because calling ToString on its null result throws and is caught.
			try
			{
				RegistryKey registryKey = RegEditHelper.MyLocalMachine.OpenSubKey(path);
				if (registryKey == null)
				{
					return str;
				}
				str = registryKey.GetValue(name).ToString();
				LogHelper.WriteLog("Get register success:key=" + name + ",value=" + str);
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("GetRegistryData", ex);
			}
			return str;
		}
		public static string[] GetRegistryDevices(string path, string subkey, bool isCrypto = true)
		{
			string[] result = new string[] { };
			try
			{
				if (string.IsNullOrEmpty(subkey))
				{
					return result;
				}
				RegistryKey registryKey = RegEditHelper.MyLocalMachine.OpenSubKey(path);
				if (registryKey == null)
				{
					return result;
				}
				registryKey = registryKey.OpenSubKey(subkey);
				if (registryKey == null)
				{
					return result;
				}
				// Names that AesDecrypt returns unchanged are treated as not encrypted and
				// dropped, so with isCrypto only entries written by AddRegisteryDevice come back,
				// already decrypted.
				if (isCrypto)
				{
					string[] valueNames = registryKey.GetValueNames();
					var result2 = new List<string>();
					foreach (var item in valueNames)
					{
						var t = ConvertHelper.AesDecrypt(item);
						if (item != t)
						{
							result2.Add(t);
						}
					}
					result = result2.ToArray();
				}
				else
				{
					result = registryKey.GetValueNames();
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("GetRegistryData", ex);
			}
			return result;
		}
		public static void AddRegisteryDevice(string path, string subkey, string name)
		{
			try
			{
				// CreateSubKey opens or creates each level with write access. The device becomes
				// an encrypted value name set to true, so adding the same name twice overwrites
				// one entry.
				var registryKey = RegEditHelper.MyLocalMachine.CreateSubKey(path);
				if (registryKey != null)
				{
					if (!string.IsNullOrWhiteSpace(subkey))
					{
						registryKey = registryKey.CreateSubKey(subkey);
					}
					if (registryKey != null)
					{
						var n = ConvertHelper.AesEncrypt(name);
						registryKey.SetValue(n, true);
						LogHelper.WriteLog("Write register success:key=" + n);
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("SetRegistryData", ex);
			}
		}
		public static void RemoveRegistryDevices(string path, string subkey, string name)
		{
			try
			{
				var registryKey = RegEditHelper.MyLocalMachine.CreateSubKey(path);
				if (registryKey != null)
				{
					if (!string.IsNullOrWhiteSpace(subkey))
					{
						registryKey = registryKey.CreateSubKey(subkey);
					}
					// The name must be encrypted the same way AddRegisteryDevice did to match the
					// stored value. A missing value makes DeleteValue throw, which is logged.
					string n = ConvertHelper.AesEncrypt(name);
					registryKey.DeleteValue(n);
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("DeleteRegistryData", ex);
			}
		}
		
		public static void SetRegistryData(string path, string name, object value, string subkey = "")
		{
			try
			{
				// Creates the key and the optional subkey if they are absent, then writes the
				// value and logs both its name and its value.
				RegistryKey registryKey = RegEditHelper.MyLocalMachine.CreateSubKey(path);
				if (registryKey != null)
				{
					if (!string.IsNullOrWhiteSpace(subkey))
					{
						registryKey = registryKey.CreateSubKey(subkey);
					}
					if (registryKey != null)
					{
						registryKey.SetValue(name, value);
						LogHelper.WriteLog(string.Format("Write register success:key={0},value={1}",name, value));
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("SetRegistryData", ex);
			}
		}
		public static void DeleteRegistryData(string path, IEnumerable<string> names, string subkey = "")
		{
			try
			{
				var registryKey = RegEditHelper.MyLocalMachine.CreateSubKey(path);
				if (registryKey != null)
				{
					if (!string.IsNullOrWhiteSpace(subkey))
					{
						registryKey = registryKey.CreateSubKey(subkey);
					}
					// All deletions share one try block, so the first missing name throws and the
					// remaining names are not deleted.
					foreach (var item in names)
					{
						registryKey.DeleteValue(item);
					}
				}
			}
			catch (Exception ex)
			{
				LogHelper.WriteExceptionLog("DeleteRegistryData", ex);
			}
		}
	}
}
