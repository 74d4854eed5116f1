/*
 * Loads the combos for the product from /api/v1/goods into _getCombos. The constructor, reached
 * through GetInstance, sends pid (taken from AidedBase.ProductMinPid) and use_type. It
 * deserializes the reply as a JSON array of Combo. An empty reply is retried once; if both replies
 * are empty or anything throws, _getCombos stays the empty list set at the start.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;

namespace IxdeNia.Services
{
    public class ProductComboServer
    {
        private readonly string address = @"/api/v1/goods";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();

        public List<Combo> _getCombos { get; set; } = new List<Combo>();

        private ProductComboServer()
        {
            InitServer();
        }

        public static ProductComboServer GetInstance()
        {
            return new ProductComboServer();
        }

        private void InitServer()
        {
            _getCombos = new List<Combo>();

            try
            {
                AidedBase.LogProt?.Info("ProductComboServer Init");
                var minPid = AidedBase.ProductMinPid;
                // A zero pid is only logged; the request still goes out with pid=0.
                if (minPid == 0)
                {
                    AidedBase.LogProt?.Info($"ProductMinPid :{minPid}");
                }
                HttpHelperBase HTTPHelper = new HttpHelperBase();
                _paramenter.Add("pid", minPid.ToString());
                _paramenter.Add("use_type", "3");
                // The address is built with GetHttpUrlStitch, not the GetHttpUrlStitchCommon used
                // by the cart, order and SMS requests.
                string HTTPAddress = AidedBase.GetHttpUrlStitch(address);
                string HTTPParams = AidedBase.GetHttpPatamenter(_paramenter);

                string result = HTTPHelper.GetProduct(HTTPAddress, HTTPParams);
                if (!string.IsNullOrEmpty(@result))
                {
                    _getCombos = JsonConvert.DeserializeObject<List<Combo>>(result);
                }
                else
                {
                    result = HTTPHelper.GetProduct(HTTPAddress, HTTPParams);
                    if (!string.IsNullOrEmpty(@result))
                    {
                        _getCombos = JsonConvert.DeserializeObject<List<Combo>>(result);
                    }
                }
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("ProductComboServer:", ex);
            }
        }
    }
}
