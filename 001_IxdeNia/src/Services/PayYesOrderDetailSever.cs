/*
 * Fetches the details of a paid order from /v1/cart/order using a token. The token is sent both as
 * a form parameter and as a separate argument to the HTTP helper. GetInstance runs the request
 * inside the constructor. The instance's StatusCode and the static OrderInformation hold the
 * result. OrderInformation is cleared to null at the start of every call, so it is non-null only
 * after a 200 reply with a non-empty data object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;

namespace IxdeNia.Services
{
    public class PayYesOrderDetailSever
    {
        private readonly string _address = @"/v1/cart/order";

        public static OrderInformation OrderInformation { get; set; }
        public string StatusCode { get; set; } = "";

        private PayYesOrderDetailSever(string token)
        {
            InitServer(token);
        }

        public static PayYesOrderDetailSever GetInstance(string token)
        {
            return new PayYesOrderDetailSever(token);
        }

        private void InitServer(string token)
        {
            this.StatusCode = "";
            OrderInformation = null;
            try
            {
                Dictionary<string, string> _paramenter = new Dictionary<string, string>();
                HttpHelperBase HTTPHelper = new HttpHelperBase();

                _paramenter.Add("token", token);
                string HTTPAddress = AidedBase.GetHttpUrlStitchCommon(_address);
                string HTTPParams = AidedBase.GetHttpPatamenter(_paramenter);
                var result = HTTPHelper.GetPayYesOrderDetail(HTTPAddress, token, HTTPParams);

                if (string.IsNullOrEmpty(result))
                {
                    // An empty reply is recorded as status "000", which keeps it apart from any
                    // status the server returns.
                    this.StatusCode = "000";
                    return;
                }

                this.StatusCode = AidedBase.ReadJsonObjectKey(result, "status");

                if (this.StatusCode != "200")
                {
                    AidedBase.LogProt?.Info("PayYesOrderDetailSever  status:" + this.StatusCode);
                    GAHelpers.GAPayFailedReason("error_" + this.StatusCode);
                    return;
                }

                string dataJsonObject = AidedBase.ReadJsonObjectKey(result, "data");
                // An empty JSON array, like an empty string, means there is no order. It is never
                // passed to the deserializer, which expects an object.
                if (dataJsonObject != "" && dataJsonObject != "[]")
                {
                    OrderInformation = JsonConvert.DeserializeObject<OrderInformation>(dataJsonObject);
                }
                else
                {
                    OrderInformation = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception reports OtherError. StatusCode keeps whatever value it held when
                // the exception was thrown.
                GAHelpers.GAPayFailedReason("OtherError");
                AidedBase.LogProt?.Info("PayYesOrderDetailSever:Exception:" + ex.Message);
            }
        }

    }
}
