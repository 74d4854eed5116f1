/*
 * Asks the /v1/sms-code endpoint to send a verification code to one phone number. GetInstance runs
 * the request inside the constructor. The constructor then sets the instance success flag and the
 * static status code and message. Those two are shared by all instances and cleared at the start
 * of each call, so callers must read them right after GetInstance returns.
 */
using System;
using System.Collections.Generic;
using IxdeNia.Helpers.Context;

namespace IxdeNia.Services
{
    public class PhoneVerifyCodeServer
    {
        private readonly string address = @"/v1/sms-code";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();

        public bool _getVerifyCodeSuccess { get; set; }
        public static string _serverStatusCode { get; set; } = "";
        public static string _massage { get; set; } = "";

        private PhoneVerifyCodeServer(string phone)
        {
            InitServer(phone);
        }

        public static PhoneVerifyCodeServer GetInstance(string phone)
        {
            return new PhoneVerifyCodeServer(phone);
        }

        private void InitServer(string phone)
        {
            _getVerifyCodeSuccess = false;
            _serverStatusCode = "";
            _massage = "";
            try
            {
                AidedBase.LogProt?.Info("PhoneVerifyCodeServer Init");
                HttpHelperBase HTTPHelper = new HttpHelperBase();

                _paramenter.Add("phone", phone);
                string HTTPAddress = AidedBase.GetHttpUrlStitchCommon(address);
                string HTTPParams = AidedBase.GetHttpPatamenter(_paramenter);
                string result = HTTPHelper.GetVerifyCode(HTTPAddress, HTTPParams);

                // A "NULL" reply means a timeout and is checked before the empty check. Both cases
                // leave the status as "WEB" and store a user-facing message.
                if (result == "NULL")
                {
                    this._getVerifyCodeSuccess = false;
                    _massage = "请求超时，请稍后重试";
                    _serverStatusCode = "WEB";
                    GAHelpers.GAReasonOfGetVerifCodeFailed("error_TimeOut");
                    return;
                }


                if (string.IsNullOrEmpty(result))
                {

                    this._getVerifyCodeSuccess = false;
                    _massage = "网络异常，请确保您的网络连接正常";
                    _serverStatusCode = "WEB";

                }
                else
                {
                    string resultStatus = AidedBase.ReadJsonObjectKey(result, "status");

                    _serverStatusCode = resultStatus;
                    // Success requires the status to be exactly "200". An empty status reports
                    // OtherError, and then also "error_" with nothing appended.
                    this._getVerifyCodeSuccess = (resultStatus == "200") ? true : false;

                    if (string.IsNullOrEmpty(resultStatus))
                    {
                        GAHelpers.GAReasonOfGetVerifCodeFailed("OtherError");
                    }

                    AidedBase.LogProt?.Info("PhoneVerifyCodeServer  status:" + resultStatus);


                    // The msg value is read on success too, so _massage holds the server's message
                    // in either case, with its double quotes removed.
                    _massage = AidedBase.ReadJsonObjectKey(result, "msg").Replace("\"", "");

                    if (!this._getVerifyCodeSuccess)
                    {
                        GAHelpers.GAReasonOfGetVerifCodeFailed("error_" + resultStatus);
                        AidedBase.LogProt?.Info("PhoneVerifyCodeServer  Errormes:" + _massage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. The flag stays false unless the status had already
                // set it before the exception was thrown.
                AidedBase.LogProt?.Error("PhoneVerifyCodeServer:", ex);
            }
        }
    }
}
