/*
 * Drives account logon for the registration module. It checks the email and serial code locally,
 * posts the login request, and on success stores the returned user data, writes it encrypted to
 * the registry and reconciles the stored device list with the server. AutoLogon rebuilds the user
 * from the registry and then repeats the server logon in the background. LogonOn maps server
 * result codes onto what stays in ViewData.UserInfo, keeping cached data after a network failure
 * only while the auth has not expired. Device lists are kept in the registry under a key derived
 * from the user's uid, so most helpers need ViewData.UserInfo to be set before they run.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using DllWrapper.Weblog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace CommonRegister.ViewModels.NewRegister
{
    /// <summary>
    /// 登录界面的ViewModel
    /// </summary>
    internal class LogonViewModel : RegisterViewModelBase<LogonViewData>
    {
        #region Fields

        #region Constant strings

        /// <summary>
        /// Suffix of the registry value that records that an old-format code's device list was
        /// already uploaded, for example "&lt;base64 of code&gt;_IsUploadedDevices".
        /// </summary>
        const string UPLOADDEVICESINFO = "IsUploadedDevices";

        #endregion

        #region Keys

        /// <summary>
        /// Registry key for the signed-in user's device list: the uid in Base64. It depends on
        /// UserInfo, so it names a different key once the user changes.
        /// </summary>
        private string NewRegisterCodeKey
        {
            get
            {
                return ConvertHelper.ToBase64String(ViewData?.UserInfo?.uid);
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// 自动登录, 通过本地保存的码
        /// </summary>
        public void AutoLogon()
        {
            // This check is outside the try block, so a missing domain reaches the caller as an
            // exception instead of only clearing UserInfo.
            if (string.IsNullOrEmpty(NewRegisterBuyHelper.AccountDomain))
            {
                throw new Exception("域名未设置，请先设置域名");
            }

            try
            {
                var encryps = RegEditHelper.GetRegistryData(RegEditHelper.ProductInfoPath, RegEditHelper.ReginfoKey);
                if (string.IsNullOrEmpty(encryps))
                {
                    // With nothing stored there is no one to sign in, so UserInfo is left as it
                    // was.
                    return;
                }

                var test = ConvertHelper.Decrypt(encryps);
                // When decryption returns the text unchanged, the stored value is not in the newer
                // encrypted format, so the account details are read from the older registration
                // data through WeblogWrapper instead.
                if (test == encryps)
                {
                    ViewData.UserInfo = new LogonResponseData();
                    ViewData.UserInfo.email = WeblogWrapper.Instance().GetRegEmail();
                    ViewData.UserInfo.Password = WeblogWrapper.Instance().GetRegCode();
                    ViewData.UserInfo.auth.expire_time = WeblogWrapper.Instance().GetExpiresTime();
                }
                else
                {
                    var newreginfo = ConvertHelper.DecrypteObject<LogonResponseData>(encryps);
                    // Stored info whose RegisterPCID differs from this machine's UUID is deleted
                    // and discarded, so a copied registry entry does not sign in on another
                    // computer.
                    if (newreginfo != null && newreginfo.RegisterPCID != ConvertHelper.GetComputerUUID())
                    {
                        RegEditHelper.DeleteRegistryData(RegEditHelper.ProductInfoPath, new List<string> { RegEditHelper.ReginfoKey });//注册信息所在计算机和注册机算机不同，清除注册信息
                        newreginfo = null;
                    }
                    ViewData.UserInfo = newreginfo;
                }

                // Fills the display strings from the restored data first, so the view shows the
                // cached account before the server answers.
                FormatInfos();

                //auto logon on server when auto logon on local
                if (ViewData.UserInfo != null)
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "NumOfRequestServer", "NumOfAutoLogin");

                    // Email and code are copied out before the background run because LogonOn may
                    // set ViewData.UserInfo to null while it is still running.
                    var email = ViewData.UserInfo.email;
                    var code = ViewData.UserInfo.Password;
                    MultiThreadRun(EnumCommonRegisterOperateType.LogOnBackground, () =>
                    {
                        var result = LogonOn(email, code);
                        // A zero result reports success. Otherwise, if LogonOn has cleared
                        // UserInfo, the register state is reported as expired. A failure that
                        // keeps UserInfo reports nothing.
                        if (result == 0)
                        {
                            CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_NoError);
                        }
                        else if (ViewData.UserInfo == null)
                        {
                            CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_ModelNoExpired);
                        }
                        return result;
                    });
                }
            }
            catch (Exception)
            {
                // Any failure while restoring leaves the view signed out.
                ViewData.UserInfo = null;
            }
        }

        /// <summary>
        /// 通过邮箱和序列号登录
        /// </summary>
        public void LogonOnByEmail(string email, string code)
        {
            // Same reporting as the background auto logon, except that a success also navigates to
            // the web page shown after registration.
            this.RunSingleStepMethod(EnumCommonRegisterOperateType.LogOn, () =>
            {
                var result = LogonOn(email, code);
                if (result == 0)
                {
                    CommonUrlAction.OnRegisterSuccessNaviWebUrl();
                    CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_NoError);
                }
                else if (ViewData.UserInfo == null)
                {
                    CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_ModelNoExpired);
                }
                return result;
            });
        }

        /// <summary>
        /// 登录注册账号
        /// </summary>
        /// <param name="email">账号邮箱</param>
        /// <param name="code">账号注册码</param>
        /// <returns>登录结果</returns>
        protected int LogonOn(string email, string code)
        {
            //基本检查
            var postjson = new LogonRequestJson();
            if (!Regex.IsMatch(email, @"[\w!#$%&'*+/=?^_`{|}~-]+(?:\.[\w!#$%&'*+/=?^_`{|}~-]+)*@(?:[\w](?:[\w-]*[\w])?\.)+[\w](?:[\w-]*[\w])?", RegexOptions.IgnoreCase))
            {
                return EnumResultErrorType.ERROR_WRONG_USER_NAME;
            }

            // The code is stored in the registry as Base64 and is used to build the per-code
            // upload flag.
            bool oldcodeVerify = CodeHelper.IsOldVertifyCode(code);
            //序列号信息记录在本地，用于主机重置过滤
            var codeKey = ConvertHelper.ToBase64String(code);
            string uploadedRegKey = $"{codeKey}_{UPLOADDEVICESINFO}";
            bool isolddevicesfile = false;

            // Old codes are verified locally only until their devices have been uploaded once.
            // After the flag is written, only the server checks them.
            if (oldcodeVerify)//本地验证离线序列号
            {
                var previouslyUploadedDevices = RegEditHelper.GetRegistryData(RegEditHelper.ProductInfoPath, uploadedRegKey);
                if (string.IsNullOrWhiteSpace(previouslyUploadedDevices))//离线序列号如果已经上传设备则忽略，待后续接口联机验证通过之后做设备上传
                {
                    if (!WeblogWrapper.Instance().RegisterForNewModel(email, code))
                    {
                        return EnumResultErrorType.ERROR_SERIAL_NUMBER_NOT_MATCH;
                    }

                    var licenceInfo = WeblogWrapper.Instance().GetLicenceInfo();
                    // The license id and the device list saved under the code key travel with this
                    // first request, so the server can take over the old registration.
                    postjson.license_id = licenceInfo.Key;

                    postjson.devices = RegEditHelper.GetRegistryDevices(RegEditHelper.ProductInfoPath, codeKey, false);
                    isolddevicesfile = true;
                }
            }
            else
            {
                if (!CodeHelper.IsNewVertifyCode(code))//验证新序列码
                {
                    // Each rejected new code waits one second before the error is returned.
                    Thread.Sleep(1000);
                    return EnumResultErrorType.ERROR_WRONG_SERIAL_NUMBER_FORMAT;
                }

                //quick check
                if (!CodeHelper.QuickCheckSN(code))
                {
                    Thread.Sleep(1000);
                    return EnumResultErrorType.ERROR_SERIAL_NUMBER_NOT_MATCH;
                }
            }

            //装配提交给在线登录接口的数据
            var pcid = ConvertHelper.GetComputerUUID();
            postjson.username = email;
            // The request sends the code in upper case, while the saved Password keeps the code
            // exactly as the user typed it.
            postjson.password = code.ToUpper();
            postjson.pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            postjson.uuid = pcid;
            postjson.equipment = GetSystemInfo();

            //请求在线登录接口
            var onServerCheckTime = new Stopwatch();
            onServerCheckTime.Start();
            // The callback receives the parsed response. It fills in the fields the server does
            // not return and sets ViewData.UserInfo first, because UpdateRegisterInfo and the
            // device sync both read UserInfo and its uid.
            var result = (int)HttpClientHelper.Post<LogonResponseData>(AccountApi.LoginApi, postjson, (responseData) =>
            {
                if (responseData == null)
                {
                    LogHelper.WriteLog("ResponseData is null!");
                }

                responseData.Password = code;
                responseData.RegisterPCID = pcid;
                if (string.IsNullOrWhiteSpace(responseData.email))
                {
                    responseData.email = email;
                }
                ViewData.UserInfo = responseData;
                // For an old code, the upload flag is set and the devices are saved again under
                // the uid-based key. That key differs from the code-based key they were read from.
                if (oldcodeVerify)
                {
                    //数据上传完成，写入记录
                    RegEditHelper.SetRegistryData(RegEditHelper.ProductInfoPath, uploadedRegKey, "1");
                    //写入设备列表
                    this.SaveDevices(postjson.devices);
                    //清除老注册信息
                    this.CleanOldRegisterInfo();
                }
                //更新注册信息
                this.UpdateRegisterInfo();
                //同步设备信息
                this.SyncDevicesInfoRemoteAndLocal();
            });
            onServerCheckTime.Stop();
            CommonUrlAction.OnGACollect("LoginCheck", "TimeOfLoginCheckOnServer", onServerCheckTime.Elapsed.TotalMilliseconds.ToString());
            LogHelper.WriteLog($"LogOn Result:{result},Result Type={(EnumResultType)result}");

            //GA相关
            if (isolddevicesfile)
            {
                if (result == EnumResultErrorType.Result_Register_Success)
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "UploadSuccess");
                }
                else
                {
                    CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "UploadFailed");
                }
            }
            else
            {
                CommonUrlAction.OnGACollect("LoginCheck", "DeviceListUpload", "NotUpload");
            }

            // Unverified or frozen accounts lose both the in-memory user and the encrypted
            // registry copy, so auto logon cannot restore them.
            if (result == EnumResultErrorType.ERROR_EMAIL_NOT_VERIFY || result == EnumResultErrorType.ERROR_ACCOUNT_FREEZED)
            {
                ViewData.UserInfo = null;
                //清除本地存储
                RegEditHelper.DeleteRegistryData(RegEditHelper.ProductInfoPath, new List<string> { RegEditHelper.ReginfoKey });
            }
            //联机验证时，检查网络错误
            //如果是网络错误，并且 Viewdata的Userinfo不为空表示自动登录成功
            //如果Viewdata的Userinfo为空则表明是手动登录失败
            else if (result == EnumResultErrorType.ERROR_NET_CONNECTION_FAILED)
            {
                // This only applies to an earlier signed-in user with the same email, for example
                // one restored by AutoLogon. A different or missing user stays a failure.
                if (ViewData.UserInfo != null && ViewData.UserInfo.email == email)
                {
                    if (ViewData.UserInfo.auth.IsExpired)
                    {
                        LogHelper.WriteLog("LogOn Network Error ,and user info is expired.");
                        result = EnumResultErrorType.Warning_Newordel_Login_Status_Failed;
                    }
                    else
                    {
                        LogHelper.WriteLog("LogOn Network Error ,but user info is not expired.");
                        result = EnumResultErrorType.Result_Register_Success;
                    }
                }

                if (result != EnumResultErrorType.Result_Register_Success)
                {
                    ViewData.UserInfo = null;
                }
            }
            else if (result != EnumResultErrorType.Result_Register_Success)
            {
                ViewData.UserInfo = null;
            }
            return result;
        }

        /// <summary>
        /// 应用外派调用域名登陆接口,带RunSingleStepMethod
        /// </summary>
        /// <returns></returns>
        internal int LogonOnBuyCN(string email, string code)
        {
            // The logon runs synchronously on the caller's thread. The single-step run that
            // follows only reports the finished result through the usual operation path.
            var resultValue = LogonOn(email, code);
            RunSingleStepMethod(EnumCommonRegisterOperateType.LogOn, () =>
            {
                if (resultValue == EnumResultErrorType.Result_Register_Success)
                {
                    CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_NoError);
                }
                else if (ViewData.UserInfo == null)
                {
                    CommonUrlAction.OnRegisterStateChanged(DllWrapper.Register.RegisterResult.RR_ModelNoExpired);
                }
                return resultValue;
            });
            return resultValue;
        }

        /// <summary>
        /// Adds each id under the current uid key. A null or empty array writes nothing.
        /// </summary>
        private void SaveDevices(string[] devices)
        {
            if (devices != null && devices.Length > 0)
            {
                foreach (var item in devices)
                {
                    RegEditHelper.AddRegisteryDevice(RegEditHelper.ProductInfoPath, NewRegisterCodeKey, item);
                }
            }
        }

        /// <summary>
        /// 获取新的Bearer Token
        /// </summary>
        /// <param name="token"></param>
        public void GetAuth(string token)
        {
            // Returns without work while a refresh is in progress. The flag is set inside the
            // background delegate and cleared there once the request returns.
            if (ViewData.IsGettingAuth)
            {
                return;
            }

            MultiThreadRun(EnumCommonRegisterOperateType.GetAuth, () =>
            {
                ViewData.IsGettingAuth = true;
                var result = HttpClientHelper.GetInfo<LogonResponseData>(token, AccountApi.RefreshAuthApi, null, (responsejson) =>
                {
                    if (responsejson != null)
                    {
                        // Auth is only replaced and the display strings rebuilt when the returned
                        // auth is not Equal to the current one. A null response signs the user
                        // out.
                        if (!ViewData.UserInfo.auth.Equals(responsejson.auth))
                        {
                            ViewData.UserInfo.auth = responsejson.auth;
                            FormatInfos();
                        }
                    }
                    else
                    {
                        ViewData.UserInfo = null;
                    }
                });
                ViewData.IsGettingAuth = false;
                return result;
            });
        }

        /// <summary>
        /// 检测登陆Info，如果与注册表存储的Info不同则更改注册表数值
        /// </summary>
        private void UpdateRegisterInfo()
        {
            try
            {
                FormatInfos();

                var encrypted = ConvertHelper.EncryptObject(ViewData.UserInfo);
                RegEditHelper.SetRegistryData(RegEditHelper.ProductInfoPath, RegEditHelper.ReginfoKey, encrypted);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpdateRegisterInfo Failed.", ex);
            }
        }

        /// <summary>
        /// 格式化账户信息
        /// </summary>
        public void FormatInfos()
        {
            // With no user, the display strings keep their previous values.
            var userinfo = ViewData.UserInfo;
            if (userinfo == null) return;
            try
            {
                //邮箱
                var account = userinfo.email;
                if (string.IsNullOrWhiteSpace(account))
                {
                    account = userinfo.phone;
                }
                account = account.Split('@')[0];
                ViewData.Account = account.Length >= 3 ? account.Substring(0, 3) : account;

                var authinfo = userinfo.auth;
                //设备信息
                if (authinfo.total_devices == -1)
                {
                    // A total of -1 is shown as unlimited. Otherwise the "used of total" resource
                    // text is filled with the two counts.
                    ViewData.UsedDeviceInfo = "ComRg_Text_Unlimited_Device_s_".GetResource();
                }
                else
                {
                    ViewData.UsedDeviceInfo = string.Format("ComRg_Text__0_Device_s_Total_1_Device_s_".GetResource(), authinfo.used_devices, authinfo.total_devices);
                }

                //主机信息
                if (authinfo.total_pcs == -1)
                {
                    ViewData.UsedPCInfo = "ComRg_Text_Unlimited_Computer_s_".GetResource();
                }
                else
                {
                    ViewData.UsedPCInfo = string.Format("ComRg_Text__0_Computer_s_Total_1_Computer_s_".GetResource(), authinfo.used_pcs, authinfo.total_pcs);
                }

                // Expire time goes through the same converter that formats it for the view.
                ViewData.ExpireTime = new Converters.ExpiredTimeConverter().Convert(authinfo.expire_time, null, null, null).ToString();
            }
            catch (Exception ex)
            {
                // A failure part way through leaves the strings set before it unchanged.
                LogHelper.WriteExceptionLog("FormatInfos", ex);
            }
        }

        /// <summary>
        /// 设备联机验证
        /// </summary>
        /// <param name="deviceids">设备ID集合</param>
        /// <returns></returns>
        internal int RegisterDevices(string[] deviceids)
        {
            // An empty list returns 0 without contacting the server.
            if (deviceids.Length == 0)
            {
                return 0;
            }

            var token = ViewData.UserInfo.access_token;
            var postjson = new DeviceRegisterRequestJson();
            postjson.devices = deviceids;

            var header = new Dictionary<string, string>();
            header.Add("Accept", "application/json");
            header.Add("Authorization", "Bearer " + token);

            CommonUrlAction.OnGACollect("NewDeviceAccess", "RequestServer", "");
            var onServerCheckTime = new Stopwatch();
            onServerCheckTime.Start();
            // The callback stores the auth returned by the server and saves it to the registry, so
            // the used and total counts reflect the new registration.
            int registerResult = HttpClientHelper.Post<DeviceRegisterResponseData>(AccountApi.DeviceRegisterApi, postjson, (responseData) =>
            {
                //更新Auth
                ViewData.UserInfo.auth = responseData.auth;
                UpdateRegisterInfo();
            }, header, false);
            onServerCheckTime.Stop();
            CommonUrlAction.OnGACollect("NewDeviceAccess", "ServerCheckDuration", onServerCheckTime.Elapsed.TotalMilliseconds.ToString());
            if (registerResult == EnumResultErrorType.Result_Register_Success)
            {
                CommonUrlAction.OnGACollect("NewDeviceAccess", "ResultOfServerCheck", "ServerAccess");
                // Only devices the server accepted are added to the local list.
                SaveDevices(deviceids);
            }
            else
            {
                CommonUrlAction.OnGACollect("NewDeviceAccess", "ResultOfServerCheck", "ServerFailed");
                // Network errors and an exceeded device limit keep the user signed in. Any other
                // failure signs the user out.
                if (registerResult == EnumResultErrorType.ERROR_NET_CONNECTION_FAILED)
                {
                    CommonUrlAction.OnGACollect("NewDeviceAccess", "DeviceCheckAbnormal", "NetworkError");
                }
                else if (registerResult == EnumResultErrorType.ERROR_USERDEVICE_LIMITEXCEED)
                {
                    CommonUrlAction.OnGACollect("NewDeviceAccess", "DeviceCheckAbnormal", "LimitExceedDevices");
                }
                else
                {
                    ViewData.UserInfo = null;
                    if (registerResult == EnumResultErrorType.ERROR_ACCOUNT_FREEZED || registerResult == EnumResultErrorType.ERROR_EMAIL_NOT_VERIFY)
                    {
                        var userSecondSelectedProduct = NewRegisterBuyHelper.LogonViewModel;
                        // The stored registration is deleted, the error code is reported through a
                        // single-step run, and the expired-login dialog is shown on the UI thread.
                        RegEditHelper.DeleteRegistryData(RegEditHelper.ProductInfoPath, new List<string> { RegEditHelper.ReginfoKey });//清除本地存储

                        RunSingleStepMethod(EnumCommonRegisterOperateType.None, () =>
                        {
                            return registerResult;
                        });//通知错误代码

                        Action action = () =>
                        {
                            string title = "";
                            string buttonContent = "ComRg_Text_OK".GetResource();
                            DialogHelper.ShowSingtonDialog(new Views.ViewControls.MessageBoxView("ComRg_Text_Your_login_has_expired_Please_log_in_again_".GetResource(), buttonContent, title), 422);
                        };
                        Application.Current?.Dispatcher.Invoke(action);
                    }
                }
            }

            //Viewdata保存注册代码
            ViewData.RegisterDeviceResult = registerResult;
            return registerResult;
        }

        /// <summary>
        /// 查询已注册设备
        /// </summary>
        /// <returns></returns>
        internal string[] QueryDevices()
        {
            // Reads the local list under the current uid key, so it needs a signed-in user.
            return RegEditHelper.GetRegistryDevices(RegEditHelper.ProductInfoPath, this.NewRegisterCodeKey);
        }

        /// <summary>
        ///     从设备管理服务器查询已注册设备信息
        /// </summary>
        /// <returns></returns>
        private string[] QueryDevicesFromService()
        {
            var token = ViewData.UserInfo.access_token;

            // Starts empty, so an empty array is returned if the callback never assigns the
            // server's list.
            var devices = new string[0];
            var header = new Dictionary<string, string>();
            header.Add("Accept", "application/json");
            header.Add("Authorization", "Bearer " + token);

            var onServerCheckTime = new Stopwatch();
            onServerCheckTime.Start();
            HttpClientHelper.Get<DeviceQueryRequestData>(AccountApi.DeviceQueryApi, null, (responseData) =>
            {
                devices = responseData.devices;
            }, header, false);
            onServerCheckTime.Stop();

            return devices;
        }

        /// <summary>
        /// 同步客户端和服务端的设备信息
        /// </summary>
        /// <returns></returns>
        private bool SyncDevicesInfoRemoteAndLocal()
        {
            // Reconciles by set difference: with remote {A,B} and local {B,C}, A is added and C is
            // removed. An empty remote list removes every local entry.
            var remoteDevices = QueryDevicesFromService();
            var localdevices = RegEditHelper.GetRegistryDevices(RegEditHelper.ProductInfoPath, this.NewRegisterCodeKey);

            //对比处理
            var addDevices = remoteDevices.Except(localdevices).ToArray();
            var deleteDevices = localdevices.Except(remoteDevices).ToArray();

            if (addDevices.Count() > 0)
            {
                SaveDevices(addDevices);
            }
            foreach (var item in deleteDevices)
            {
                RegEditHelper.RemoveRegistryDevices(RegEditHelper.ProductInfoPath, this.NewRegisterCodeKey, item);
            }
            // Always returns true.
            return true;
        }

        /// <summary>
        /// 清除上个版本注册信息
        /// </summary>
        private void CleanOldRegisterInfo()
        {
            // Deletes the "PCs" and "Expires" values, which are cleared after an old code's data
            // has been moved to the server.
            var names = new List<string>();
            names.Add("PCs");
            names.Add("Expires");
            RegEditHelper.DeleteRegistryData(RegEditHelper.ProductInfoPath, names);
        }

        /// <summary>
        /// 获取Windows系统的信息
        /// </summary>
        /// <returns></returns>
        private string GetSystemInfo()
        {
            string info = string.Empty;
            try
            {
                // Caption and version come from separate WMI queries. The result looks like
                // "Microsoft Windows 10 Pro X64 V10.0.19045".
                var productname = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).FirstOrDefault();
                var productversion = new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x => x.GetPropertyValue("Version")).FirstOrDefault();

                var platform = Environment.Is64BitOperatingSystem ? "X64" : "X86";

                info = $"{productname} {platform} V{productversion}";
            }
            catch
            {
                // If WMI fails for any reason, the request still carries a plain "Windows".
                info = "Windows";
            }
            return info;
        }

        #endregion
    }
}
