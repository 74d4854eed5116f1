/*
 * Submits a purchase of one Combo to the /v1/cart endpoint and exposes the outcome. GetInstance
 * builds an object whose constructor runs the whole request before returning. The form parameters
 * come either fresh from the combo, phone, code, optional coupon and optional channel id, or from
 * AidedBase.OldParamenter when isflush is false. After the request, it sets the instance success
 * flag and the static status code, message and ShoppingCart. Those three are static and reset by
 * every call, so callers must read them right after GetInstance returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;

namespace IxdeNia.Services
{
    public class BuyProductcComboServer
    {
        private readonly string address = @"/v1/cart";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();

        /// <summary>
        /// This is true only when the response status is exactly "200". It stays false on network
        /// failure, timeout or any exception thrown before the status is read.
        /// </summary>
        public bool _isBuyComboSuccess { get; set; }
        /// <summary>
        /// Holds the server's status text, or "WEB" when no usable reply arrived. The value is
        /// shared by all instances.
        /// </summary>
        public static string _serverStatusCode { get; set; } = "";
        public static string _massage { get; set; } = "";
        /// <summary>
        /// Replaced by an empty ShoppingCart at the start of each call, and overwritten only by a
        /// 200 reply with non-empty data.
        /// </summary>
        public static ShoppingCart _shoppingCart = new ShoppingCart();

        private BuyProductcComboServer(Combo combo, string phone, string verify, string discount, bool isflush)
        {
            InitServer(combo, phone, verify, discount,isflush);
        }

        public static BuyProductcComboServer GetInstance(Combo combo, string phone, string verify = "", string discount = "", bool isflush = true)
        {
            return new BuyProductcComboServer(combo, phone, verify, discount, isflush);
        }

        private void InitServer(Combo combo, string phone, string verify = "", string discount = "", bool isflush = true)
        {
            this._isBuyComboSuccess = false;
            _serverStatusCode = "";
            _massage = "";
            _shoppingCart = new ShoppingCart();

            try
            {
                HttpHelperBase HTTPHelper = new HttpHelperBase();
                var cout = AidedBase.OldParamenter.Count();
                // Parameters are reused only when isflush is false and the saved set has more than
                // one entry; otherwise they are rebuilt. The saved dictionary is the same object,
                // not a copy, so removing sms_code below also removes it from
                // AidedBase.OldParamenter.
                if (cout > 1 && !isflush)
                {
                    AidedBase.LogProt?.Info("BuyProductcComboServer InitServer old:");
                    _paramenter = AidedBase.OldParamenter;
                    if (_paramenter.ContainsKey("sms_code"))
                    {
                        _paramenter.Remove("sms_code");
                    }
                }
                else
                {
                    AidedBase.LogProt?.Info("BuyProductcComboServer InitServer New:");
                    // Each instance starts with an empty dictionary, so these Add calls meet no
                    // duplicate keys. A null combo or a null Language throws here and ends in the
                    // catch block with the flag false.
                    _paramenter.Add("cart", $"{combo.Cart}");
                    _paramenter.Add("s", $"{combo.SiteId}");
                    // The key carries the combo id; for example, Id 42 gives the key g[42] with
                    // the value "1".
                    _paramenter.Add($"g[{combo.Id}]", "1");
                    _paramenter.Add("currency", combo.Currency);
                    _paramenter.Add("lang", combo.Language.ToString());
                    _paramenter.Add("track[type]", "3");
                    _paramenter.Add("track[sid]", "114");
                    _paramenter.Add("phone", phone);
                    _paramenter.Add("sms_code", verify);
                    if (!string.IsNullOrEmpty(discount))
                    {
                        _paramenter.Add("coupon", discount);
                    }
                    // A non-empty channel id from SP.dat adds three tracking fields. When the file
                    // is absent or unparsable, none are added.
                    var utm_cid = IsAdvertisChannel();
                    if (!string.IsNullOrEmpty(utm_cid))
                    {
                        _paramenter.Add("track[cross_end_id]", utm_cid);
                        _paramenter.Add("track[utm_source2]", "product");
                        _paramenter.Add("track[buy_from]", "product");
                    }
                }
                AidedBase.OldParamenter = _paramenter;
                string HTTPAddress = AidedBase.GetHttpUrlStitchCommon(address);
                string HTTPParams = AidedBase.GetHttpPatamenter(_paramenter);
                string result = HTTPHelper.GetBuyInformation(HTTPAddress, HTTPParams);

                // An empty reply is treated as a network error and a "NULL" reply as a timeout.
                // Both set the status to "WEB" and store the matching user-facing message.
                if (string.IsNullOrEmpty(result))
                {
                    this._isBuyComboSuccess = false;
                    _massage = "网络异常，请确保您的网络连接正常";
                    _serverStatusCode = "WEB";

                    return;
                }

                if (result == "NULL")
                {
                    this._isBuyComboSuccess = false;
                    _massage = "请求超时，请稍后重试";
                    _serverStatusCode = "WEB";
                    GAHelpers.GAPaySubmitFailedReason("error_TimeOut");
                    return;
                }

                // An empty status reports OtherError here. Because it is not 200, it then also
                // reports "error_" with nothing appended.
                string resultStatus = AidedBase.ReadJsonObjectKey(result, "status");
                _serverStatusCode = resultStatus;
                this._isBuyComboSuccess = (resultStatus == "200") ? true : false;

                if (string.IsNullOrEmpty(resultStatus))
                {
                    GAHelpers.GAPaySubmitFailedReason("OtherError");
                }

                if (!this._isBuyComboSuccess)
                {
                    AidedBase.LogProt?.Info("BuyProductcComboServer  status:" + resultStatus);
                    GAHelpers.GAPaySubmitFailedReason("error_" + resultStatus);
                    _massage = AidedBase.ReadJsonObjectKey(result, "msg").Replace("\"", "");
                    AidedBase.LogProt?.Info("BuyProductcComboServer  Errormes:" + _massage);
                }
                else
                {
                    string dataJsonObject = AidedBase.ReadJsonObjectKey(result, "data");
                    // Without data, the cart stays the empty one created at the start, and the
                    // logged message is empty.
                    if (dataJsonObject != "")
                    {
                        _shoppingCart = JsonConvert.DeserializeObject<ShoppingCart>(dataJsonObject);
                    }
                    else
                    {
                        AidedBase.LogProt?.Info("BuyProductcComboServer  Errormes:" + _massage);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a deserialization failure, is only logged. The flag,
                // status and message keep the values reached before it.
                AidedBase.LogProt?.Error($"BuyProductcComboServer:", ex);
            }
        }

        /// <summary>
        /// Returns the trimmed text between the last underscore and the last dot in SP.dat, or an
        /// empty string on any failure. For example, with contents setup_abc123.exe the underscore
        /// is at 5 and the dot at 12, so Substring(6, 6) gives abc123. With no underscore, the
        /// start becomes 0. A dot before the underscore gives a negative length, which throws and
        /// is caught.
        /// </summary>
        private string IsAdvertisChannel()
        {
            try
            {
                string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SP.dat");
                if (File.Exists(FilePath))
                {
                    FileStream fs = new FileStream(FilePath, FileMode.Open);
                    StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("gb2312"));
                    string content = sr.ReadToEnd();
                    fs.Close();
                    var channelId = content.Substring(content.LastIndexOf("_") + 1, (content.LastIndexOf(".") - content.LastIndexOf("_") - 1)).Trim();
                    return channelId;
                }
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error($"IsAdvertisChannel:", ex);
                return string.Empty;
            }

        }
    }
}
