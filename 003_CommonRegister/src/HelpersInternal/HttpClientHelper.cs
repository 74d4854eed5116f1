/*
 * Wraps one shared HttpClient for the account service. Typed callers use Post<T> or Get<T>, which
 * pass the raw Post or Get method to Request. Request serializes the payload, builds the URL from
 * NewRegisterBuyHelper.AccountDomain and sends it. GetData then unwraps the ResponseData envelope
 * by decrypting its Data field, and falls back to a plainly typed envelope if that throws. The
 * server code is mapped through ConvertHelper.ConvertHttpCode and returned as an int, and the data
 * callback runs only on Success.
 */
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using CommonRegister.Enums;
using System.Net;
using System.Threading;
using CommonRegister.Helpers;
using CommonRegister.Properties;

namespace CommonRegister.HelpersInternal
{
	class HttpClientHelper
	{
		static HttpClient client;
		/// <summary>
		/// One client is reused for every call with a 30-second timeout. TLS 1.2 is set through
		/// ServicePointManager, which applies to the whole process.
		/// </summary>
		static HttpClientHelper()
		{
			client = new HttpClient();
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			client.Timeout = new TimeSpan(0, 0, 30);
		}

		/// <summary>
		/// Joins the parts with exactly one slash: "base/" and "login" give "base/login", and so do
		/// "base" and "/login".
		/// </summary>
		public static string CombineUrl(string baseurl, string site)
		{
			if (!string.IsNullOrWhiteSpace(baseurl) && baseurl.EndsWith("/"))
			{
				baseurl = baseurl.Substring(0, baseurl.Length - 1);
			}
			if (!site.StartsWith("/"))
			{
				site = "/" + site;
			}
			return baseurl + site;
		}
		/// <summary>
		/// 有返回数据的请求，response content一般为json
		/// </summary>
		public static string Post(string url, string strJson, Dictionary<string, string> headers = null)
		{
			try
			{
				// Blocks on .Result until the response arrives or the timeout expires. Only a 200
				// status returns its body; any other status, a timeout or an exception gives an
				// empty string, which Request reports as HttpFailed.
				HttpContent picontent = new StringContent(strJson);
				picontent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
				HttpRequestMessage postRequest = new HttpRequestMessage(HttpMethod.Post, url) { Content = picontent };
				if (headers != null && headers.Count > 0)
				{
					foreach (var item in headers)
					{
						// An existing header with the same name is removed first, so the caller's
						// value replaces it instead of being added alongside.
						if (postRequest.Headers.Contains(item.Key))
						{
							postRequest.Headers.Remove(item.Key);
						}
						postRequest.Headers.Add(item.Key, item.Value);
					}
				}
				var taskPost = client.SendAsync(postRequest);
				if (taskPost.Result.StatusCode == HttpStatusCode.OK)
				{
					var result = taskPost.Result.Content.ReadAsStringAsync();
					return result.Result;
				}
				return string.Empty;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// GetStringAsync throws on a non-success status, so that case also ends in the catch and
		/// returns empty.
		/// </summary>
		public static string Get(string url)
		{
			try
			{
				return client.GetStringAsync(url).Result;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// The signature matches Request's actRequest delegate, so this overload can stand in for
		/// Post. strJson is not used, and any 2xx status returns the body, whereas Post accepts
		/// only 200.
		/// </summary>
		public static string Get(string url, string strJson, Dictionary<string, string> headers = null)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
				{
					request.Headers.ExpectContinue = false;
					request.Method = HttpMethod.Get;
					if (headers != null && headers.Count > 0)
					{
						foreach (var item in headers)
						{
							request.Headers.Add(item.Key, item.Value);
						}
					}

					// ResponseHeadersRead completes once the headers arrive. The body is read only
					// for a successful response, inside the using that disposes the response.
					var taskResult = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
					taskResult.Wait();

					using (var response = taskResult.Result)
					{
						if (response.IsSuccessStatusCode)
							return response.Content.ReadAsStringAsync().Result;
					}
					return string.Empty;
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns an EnumResultType as an int: HttpFailed when no body came back (also when
		/// actRequest is null), the mapped server code otherwise, or HttpAnalysisResponseError if
		/// anything throws.
		/// </summary>
		private static int Request<T>(string webInterface, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false, Func<string, string, Dictionary<string, string>, string> actRequest = null)
		{
			try
			{
				string jsonstr = string.Empty;//for GET methed
				if (jsonobj != null)
				{
					jsonstr = ConvertHelper.SerializeObject(jsonobj);
				}
				if (isNeedEncrypt)
				{
					jsonstr = ConvertHelper.Encrypt(jsonstr);
				}
				var url = CombineUrl(NewRegisterBuyHelper.AccountDomain, webInterface);
				// Only the header names are logged, not their values, so the bearer token does not
				// reach the log.
				LogHelper.WriteLog("Request Info:url=" + url + ",poststr=" + jsonstr + ",headers=" + ConvertHelper.SerializeObject(headers?.Keys));
				string responsestr = actRequest?.Invoke(url, jsonstr, headers);
				LogHelper.WriteLog("Response info:" + responsestr);
				if (string.IsNullOrWhiteSpace(responsestr))
				{
					return (int)EnumResultType.HttpFailed;
				}
				LogHelper.WriteLog($"Before Serialize response data {responsestr}");
				int status;
				var obj = GetData<T>(responsestr, out status);
				int statusConvert = ConvertHelper.ConvertHttpCode(status);
				// The callback receives the data only on Success and is not called for any other
				// result.
				if (statusConvert == (int)EnumResultType.Success)
				{
					ActionDealData?.Invoke(obj);
				}

				return statusConvert;
			}
			catch (Exception eee)
			{
				LogHelper.WriteExceptionLog("HttpClientHelper.Request", eee);
				return (int)EnumResultType.HttpAnalysisResponseError;
			}
		}


		/// <summary>
		/// 如果有加密字段则使用该方法反序列化
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="responsestr"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public static T GetData<T>(string responsestr, out int status)
		{
			ResponseData responseData;
			try
			{
				// The envelope's Data is a string here. It is decrypted, or left as is if it is
				// not ciphertext, and then deserialized to T. Any exception in this block falls
				// back to GetNoDecryptData.
				responseData = ConvertHelper.DeserializeObject<ResponseData>(responsestr);
				// A null envelope means the body was blank or could not be parsed as ResponseData.
				if (responseData == null)
				{
					LogHelper.WriteLog("ResponseData can not Deserialize to object");
					status = (int)EnumResultType.HttpAnalysisResponseError;
					return default(T);
				}
				LogHelper.WriteLog("ResponseData can Deserialize to object");
				status = responseData.Code;
				string datajson = responseData.Data;
				datajson = ConvertHelper.Decrypt(datajson);
				LogHelper.WriteLog($"datajson decrypt data {datajson}");
				var result = ConvertHelper.DeserializeObject<T>(datajson);
				LogHelper.WriteLog($"datajson DeserializeObject success");
				return result;
			}
			catch
			{
				LogHelper.WriteLog("datajson can not decrypt data");
				return GetNoDecryptData<T>(responsestr, out status);
			}
		}

		/// <summary>
		/// 如果没有加密字段则使用该方法反序列化
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="responsestr"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public static T GetNoDecryptData<T>(string responsestr, out int status)
		{
			// Here Data is deserialized directly as T. A body that fails to parse gives default(T)
			// with the status HttpAnalysisResponseError.
			var responseData = ConvertHelper.DeserializeObject<ResponseDataBase<T>>(responsestr);
			if (responseData == null)
			{
				LogHelper.WriteLog("DoDecryptData can not DeserializeObject");
				status = (int)EnumResultType.HttpAnalysisResponseError;
				return default(T);
			}
			status = responseData.Code;
			return responseData.Data;
		}


		internal static int Post<T>(string webInterface, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
		{
			// The Post method group resolves to the string overload that matches Request's
			// delegate type.
			int status = Request(webInterface, jsonobj, ActionDealData, headers, isNeedEncrypt, Post);

			return status;
		}
		internal static int Get<T>(string webInterface, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false)
		{
			// The Get method group resolves to the three-parameter overload, the only one that
			// matches the delegate.
			int status = Request(webInterface, jsonobj, ActionDealData, headers, isNeedEncrypt, Get);

			return status;
		}

		internal static int GetInfo<TData>(string token, string linksite, object jsonobj, Action<TData> setData)
		{
			try
			{
				// A blank token returns HttpAccessTokenIsNull without sending any request;
				// otherwise a bearer Authorization header is added for the GET.
				if (string.IsNullOrWhiteSpace(token))
				{
					return (int)EnumResultType.HttpAccessTokenIsNull;
				}
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("Access", "application/json");
				headers.Add("Authorization", "Bearer " + token);

				return Get<TData>(linksite, jsonobj, setData, headers);
			}
			catch (Exception ee)
			{
				LogHelper.WriteExceptionLog("GetInfo Exception", ee);
				return (int)EnumResultType.HttpAnalysisResponseError;
			}
		}
	}
}
