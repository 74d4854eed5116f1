/*
 * Static helpers for the registration flow: mapping server status codes to EnumResultType, finding
 * a machine identifier, JSON serialization, and AES-CBC string and object encryption that uses the
 * class constants as the default key and IV. The UUID lookup tries several sources in turn: WMI,
 * then wmic output, then the registry, then the CPU processor ID, and finally a new GUID written
 * to the registry. It reports its outcome through CommonUrlAction.OnGACollect. The JSON and crypto
 * helpers catch exceptions, so callers see failure as an empty, default or unchanged result, not
 * as a throw.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using CommonRegister.Helpers;
using System.IO;
using CommonRegister.HelpersInternal;
using Microsoft.Win32;
using CommonRegister.ViewModels;
using System.Windows;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Models;
using CommonRegister.Enums;
using System.Security.Cryptography;
using System.Net.Http;
using System.Windows.Controls;
using CommonRegister.Views;

namespace CommonRegister.HelpersInternal
{
	internal class ConvertHelper
	{
		#region API status code convert

		/// <summary>
		/// These are the default AES key and IV for the helpers below. The key string must be 16,
		/// 24 or 32 characters long and the IV at least 16, or AesEncrypt and AesDecrypt return
		/// their input unchanged.
		/// </summary>
		const string KEY = "KEY_PLACEHOLDER0";
		const string IV = "IV_PLACEHOLDER00";

		/// <summary>
		/// Short codes and six-digit service codes fold into the same category, for example 103 and
		/// 401523 both give Expired. 500 maps to Default, and any unlisted code is logged and
		/// becomes UnkownException.
		/// </summary>
		public static EnumResultType ConvertHttpCodeToResultType(int status)
		{
			EnumResultType returnStatus;
			switch (status)
			{
				case 200://success
					returnStatus = EnumResultType.Success;
					break;
				//跳转到破解窗口
				case 101://you are using cracked version
				case 401403://key object can not be found in Database, for PDF service
					returnStatus = EnumResultType.Cracked;
					break;
				//跳转到设备数量限制窗口
				case 102://unable to add more PC for the license
				case 401106://Activation limit has been reached.
				case 401201:
				case 401304:
				case 401524://Activation limit has been reached.
					// Besides the default case, only this group logs the raw code before it is
					// mapped.
					LogHelper.WriteErrorLog("================{0}", status);
					returnStatus = EnumResultType.PCLimited;
					break;
				//跳转到过期窗口
				case 103://license expired
				case 403://key has expired
				case 401523://key has expired, for PDF service
					returnStatus = EnumResultType.Expired;
					break;
				//email不存在错误，跳转到login页面
				case 104://no order for this email address
				case 120://account not exist
				case 401101://an account with this email address does exist
				case 401200://no order for this email address
				case 401301://account not exist
				case 401405://key object cannot be found in Database
					returnStatus = EnumResultType.EmailError;
					break;
				//verify code错误，跳转到login页面
				case 105://wrong verification code
				case 110://wrong code or code expires
				case 401100://wrong code or code expires
				case 401102:
				case 401300://wrong code or code expires
				case 401302://verify code is wrong or overdue
				case 401402://wrong code or code expires
				case 401510://wrong code or code expires
					returnStatus = EnumResultType.VertifyCodeError;
					break;
				//设备数量限制错误
				case 106://device number limited
				case 401525:
					returnStatus = EnumResultType.DeviceLimited;
					break;
				case 112://http error
				case 121://Verification failed
				case 130://Verification failed
				case 401108://device number has reached a limit
				case 401404:
				case 401406:
					returnStatus = EnumResultType.VertifyFailed;
					break;
				case 401://unauthorized
				case 401107:
				case 401109:
					returnStatus = EnumResultType.NetworkError;
					break;
				case 401522:
					returnStatus = EnumResultType.BlackList;
					break;
				case 401521:
					returnStatus = EnumResultType.AccountBlackList;
					break;
				case 500:
					returnStatus = EnumResultType.Default;
					break;
				default:
					LogHelper.WriteErrorLog("Http Unknow Exception, Status={0}", status);
					returnStatus = EnumResultType.UnkownException;
					break;
			}
			return returnStatus;
		}
		/// <summary>
		/// This is the same mapping as an int. Request compares it against
		/// (int)EnumResultType.Success and returns it to its callers.
		/// </summary>
		public static int ConvertHttpCode(int status)
		{
			return (int)ConvertHttpCodeToResultType(status);
		}
		#endregion
		#region computer uuid
		/// <summary>
		/// The process runs hidden and without the shell so that standard output can be redirected.
		/// All output is read before WaitForExit, so the child cannot block on a full pipe.
		/// </summary>
		private static void RunExe(string exePath, string arguments, out string output)
		{
			using (System.Diagnostics.Process p = new System.Diagnostics.Process())
			{
				p.StartInfo.FileName = exePath;
				p.StartInfo.Arguments = arguments;
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.RedirectStandardOutput = true;
				p.Start();
				output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				p.Close();
			}
		}
		/// <summary>
		/// The wmic header line has no hyphen, so the first line that contains one is taken as the
		/// UUID and trimmed of padding. If no line qualifies, the result is empty.
		/// </summary>
		private static string GetUUIDWithCMD()
		{
			string retstr = string.Empty;
			string output;
			ConvertHelper.RunExe("wmic", @"csproduct get UUID", out output);
			var strread = new StringReader(output);
			while (true)
			{
				var strReadLine = strread.ReadLine();
				if (strReadLine == null)
					break;
				if (strReadLine.Contains("-"))
				{
					retstr = strReadLine.Trim();
					break;
				}
			}
			return retstr;
		}
		/// <summary>
		/// Reads LastConfig under HKLM\SYSTEM\HardwareConfig with the braces stripped. Without
		/// forceCreate, the value read is returned as is. With forceCreate and no value, a new
		/// upper-case GUID is stored wrapped in braces and returned without them.
		/// </summary>
		private static string GetUUIDWithRegistry(bool forceCreate = false)
		{
			string processorID = string.Empty;
			const string subkey = @"SYSTEM\HardwareConfig";
			using (RegistryKey registryKey = Registry.LocalMachine)
			{
				using (var hardwareRegistryKey = registryKey.OpenSubKey(subkey, false))
				{
					processorID = hardwareRegistryKey?.GetValue("LastConfig").ToString().Replace('{', ' ').Replace('}', ' ').Trim();
					if (!forceCreate || !string.IsNullOrEmpty(processorID))
					{
						return processorID;
					}
					processorID = Guid.NewGuid().ToString().ToUpper();
					var processorID2 = "{" + processorID + "}";

					// The opened key is reused when it exists; otherwise the subkey is created
					// with read/write access before the value is written.
					var newHardwareRegistryKey = hardwareRegistryKey ?? registryKey.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
					newHardwareRegistryKey?.SetValue("LastConfig", processorID2);
					newHardwareRegistryKey?.Dispose();
				}
			}
			return processorID;
		}
		/// <summary>
		/// Sources are tried in order until one gives a non-empty value: WMI
		/// Win32_ComputerSystemProduct (count 1), wmic (count 2), then the stored registry value
		/// (count 3). The success or failure and the count are reported as analytics events. Only
		/// after reporting are the CPU processorID and a newly created registry GUID (count 5)
		/// tried, so these two fallbacks are not reflected in the events.
		/// </summary>
		internal static string GetComputerUUID()
		{
			string processorID = string.Empty;
			int count = 0;
			try
			{
				using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(new System.Management.SelectQuery("select * from Win32_ComputerSystemProduct")))
				{
					// If WMI returns several products, the last UUID read wins.
					foreach (System.Management.ManagementObject mo in searcher.Get())
					{
						using (mo)
						{
							processorID = mo["UUID"].ToString();
						}
						count = 1;//method1
					}
				}
			}
			catch (Exception e)
			{
				LogHelper.WriteExceptionLog("GetComputerUUID", e);
			}
			#region 
			if (string.IsNullOrEmpty(processorID))
			{
				try
				{
					processorID = GetUUIDWithCMD();
					count = 2;
				}
				catch (Exception e)
				{
					LogHelper.WriteExceptionLog("GetUUIDWithCMD", e);
				}
			}
			if (string.IsNullOrEmpty(processorID))
			{
				try
				{
					processorID = GetUUIDWithRegistry();
					count = 3;
				}
				catch (Exception e)
				{
					LogHelper.WriteExceptionLog("GetUUIDWithRegistry", e);
				}
			}

			if (string.IsNullOrEmpty(processorID))
			{
				CommonUrlAction.OnGACollect("LoginCheck", "ResultOfGetUUID", "GetUUIDFailed");
			}
			else
			{
				CommonUrlAction.OnGACollect("LoginCheck", "ResultOfGetUUID", "GetUUIDSuccess");
				CommonUrlAction.OnGACollect("Development", "UUID_Flag", $"{count}");
			}
			#endregion

			if (string.IsNullOrEmpty(processorID))
			{
				try
				{
					System.Management.ManagementClass mc = new System.Management.ManagementClass("win32_processor");
					var mocs = mc.GetInstances();
					foreach (System.Management.ManagementObject mo in mocs)
					{
						// Only the first processor instance is used.
						processorID = mo.Properties["processorID"].Value.ToString();
						break;
					}
				}
				catch (Exception e)
				{
					LogHelper.WriteExceptionLog("Get CPU uuid", e);
				}
			}
			// This check uses IsNullOrWhiteSpace, unlike the earlier ones, so a blank processor ID
			// also leads to a new GUID being generated and stored.
			if (string.IsNullOrWhiteSpace(processorID))
			{
				try
				{
					processorID = GetUUIDWithRegistry(true);
					count = 5;
				}
				catch (Exception e)
				{
					LogHelper.WriteExceptionLog("GetUUIDWithRegistry", e);
				}
			}
			return processorID;
		}
		#endregion
		/// <summary>
		/// A null object or any serializer exception gives an empty string, not "null" and not a
		/// throw. EncryptObject then passes that empty string to AesEncrypt, which returns empty.
		/// </summary>
		public static string SerializeObject(object obj)
		{
			try
			{
				if (obj == null)
					return string.Empty;
				return JsonConvert.SerializeObject(obj);
			}
			catch
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Blank input or malformed JSON gives default(T), which is null for reference types.
		/// GetData and GetNoDecryptData read null as a failed parse.
		/// </summary>
		public static T DeserializeObject<T>(string jsonStr)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(jsonStr))
				{
					return default(T);
				}
				return JsonConvert.DeserializeObject<T>(jsonStr);
			}
			catch (Exception)
			{
				return default(T);
			}
		}
		internal static string Encrypt(string sourcestr)
		{

			return sourcestr;

		}

		/// <summary>
		/// Uses the class key and IV. As with AesDecrypt, input that is not valid ciphertext comes
		/// back unchanged.
		/// </summary>
		internal static string Decrypt(string sourcestr)
		{
			return AesDecrypt(sourcestr, ConvertHelper.KEY, ConvertHelper.IV);
		}



		/// <summary>
		/// Serializes to JSON, then encrypts to Base64. DecrypteObject undoes both steps with the
		/// same key and IV.
		/// </summary>
		public static string EncryptObject(Object obj)
		{
			return AesEncrypt(SerializeObject(obj), ConvertHelper.KEY, ConvertHelper.IV);
		}
		public static T DecrypteObject<T>(string jsonStr)
		{
			return DeserializeObject<T>(AesDecrypt(jsonStr, ConvertHelper.KEY, ConvertHelper.IV));
		}

		/// <summary>
		/// Uses RijndaelManaged in CBC mode with PKCS7 padding and returns Base64. The UTF-8 bytes
		/// of the key string form the key, and when iv is empty the first 16 characters of the key
		/// serve as the IV. Empty input gives empty output, and any validation or crypto exception
		/// returns the plaintext unchanged.
		/// </summary>
		public static string AesEncrypt(string value, string key = KEY, string iv = IV)
		{
			try
			{
				if (string.IsNullOrEmpty(value))
					return string.Empty;

				if (key == null)
					throw new Exception("key can not be null!");

				// 判断Key是否是 16/24/32字节
				if (key.Length != 16 && key.Length != 24 && key.Length != 32)
					throw new Exception("key length must be 16 or 24 or 32");

				// Only a minimum length is checked here. An IV longer than 16 bytes is rejected by
				// RijndaelManaged, and that exception lands in the catch.
				if (!string.IsNullOrEmpty(iv) && iv.Length < 16)
					throw new Exception("iv length can not less than 16.");

				byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(key);
				byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(value);
				using (RijndaelManaged rm = new RijndaelManaged())
				{
					rm.IV = !string.IsNullOrEmpty(iv) ? Encoding.UTF8.GetBytes(iv) : Encoding.UTF8.GetBytes(key.Substring(0, 16));
					rm.Key = toEncryptArray;
					rm.Mode = CipherMode.CBC;
					rm.Padding = PaddingMode.PKCS7;
					ICryptoTransform cTransform = rm.CreateEncryptor();
					var resultArray = cTransform.TransformFinalBlock(byteArray, 0, byteArray.Length);
					return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
				}
			}
			catch
			{
				return value;
			}
		}
		/// <summary>
		/// Mirrors AesEncrypt: it Base64-decodes, decrypts and reads the result as UTF-8. Input
		/// that is not Base64 or fails the padding check is returned unchanged. GetRegistryDevices
		/// relies on this to tell encrypted value names (output differs from input) from other
		/// names.
		/// </summary>
		public static string AesDecrypt(string value, string key = KEY, string iv = IV)
		{
			try
			{
				if (string.IsNullOrEmpty(value))
					return string.Empty;

				if (key == null)
					throw new Exception("key can not be null!");

				// 判断Key是否是 16/24/32字节
				if (key.Length != 16 && key.Length != 24 && key.Length != 32)
					throw new Exception("key length must be 16 or 24 or 32");

				if (!string.IsNullOrEmpty(iv) && iv.Length < 16)
					throw new Exception("iv length can not less than 16.");

				byte[] toEncryptArray = Encoding.UTF8.GetBytes(key);
				byte[] toEncryptArray2 = System.Convert.FromBase64String(value);
				using (RijndaelManaged rm = new RijndaelManaged())
				{
					rm.IV = !string.IsNullOrEmpty(iv) ? Encoding.UTF8.GetBytes(iv) : Encoding.UTF8.GetBytes(key.Substring(0, 16));
					rm.Key = toEncryptArray;
					rm.Mode = CipherMode.CBC;
					rm.Padding = PaddingMode.PKCS7;
					ICryptoTransform cTransform = rm.CreateDecryptor();
					var resultArray = cTransform.TransformFinalBlock(toEncryptArray2, 0, toEncryptArray2.Length);
					return Encoding.UTF8.GetString(resultArray);
				}
			}
			catch
			{
				return value;
			}
		}
		/// <summary>
		/// Plain UTF-8 to Base64 encoding with no encryption; null or empty input gives an empty
		/// string.
		/// </summary>
		public static string ToBase64String(string str)
		{
			if (string.IsNullOrEmpty(str))
				return string.Empty;
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}
	}
}
