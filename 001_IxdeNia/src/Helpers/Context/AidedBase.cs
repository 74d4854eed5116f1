using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TS.Base;
using IxdeNia.Services;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Shared state of the purchase dialogs: the ports the host hands in, what the last dialog
    /// entered, and the URL, JSON, resource and colour helpers the services and style setters use.
    /// </summary>
    public static class AidedBase
    {
        public static ILogBase LogProt { get; set; }
        public static IGABase GABasePort { get; set; }
        public static IRegisters RegistersPort { get; set; }

        public static bool ApiIsTest { get; set; }
        public static bool AcceptTerms { get; set; }
        public static bool ComboIsCheckedType { get; set; }
        public static int ProductMinPid { get; set; }

        public static bool IsClickVerifyCode { get; set; }
        public static string HttpComboGA { get; set; } = "";
        public static string OldPhone { get; set; } = "";
        public static string OldDiscount { get; set; } = "";
        public static Dictionary<string, string> OldParamenter { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Forgets what the previous product's dialogs entered, so a new product starts clean.
        /// </summary>
        public static void InitData()
        {
            IsClickVerifyCode = false;
            HttpComboGA = "";
            OldPhone = "";
            OldDiscount = "";
            OldParamenter = new Dictionary<string, string>();
        }

        public static string GetHttpUrlStitch(string address)
        {
            return PurchaseApi.HttpUrl.TrimEnd('/') + address;
        }

        public static string GetHttpUrlStitchCommon(string address)
        {
            return PurchaseApi.HttpUrlCommon.TrimEnd('/') + address;
        }

        /// <summary>
        /// Builds "?k1=v1&amp;k2=v2" with keys and values escaped; no parameters give "".
        /// </summary>
        public static string GetHttpPatamenter(Dictionary<string, string> paramenter)
        {
            if (paramenter == null || paramenter.Count == 0)
                return "";
            return "?" + string.Join("&", paramenter.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        /// <summary>
        /// The JSON text of one top-level key (a string keeps its quotes), or "" when it is absent.
        /// </summary>
        public static string ReadJsonObjectKey(string json, string key)
        {
            try
            {
                var token = JObject.Parse(json)[key];
                return token == null ? "" : token.ToString(Formatting.None);
            }
            catch (Exception ex)
            {
                LogProt?.Error("ReadJsonObjectKey:", ex);
                return "";
            }
        }

        /// <summary>
        /// Reads a JSON file beside the executable; null when it is missing or unreadable.
        /// </summary>
        public static T ReadJson<T>(string fileName) where T : class
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
            }
            catch (Exception ex)
            {
                LogProt?.Error("ReadJson:", ex);
                return null;
            }
        }

        public static string ComputerInformation()
        {
            return $"{Environment.OSVersion} {(Environment.Is64BitOperatingSystem ? "x64" : "x86")} CLR {Environment.Version} CPU {Environment.ProcessorCount}";
        }

        public static void ResetResource(string key, object value)
        {
            Application.Current.Resources[key] = value;
        }

        public static Color GetStrColor(string color)
        {
            return (Color)ColorConverter.ConvertFromString(color);
        }

        public static SolidColorBrush GetColorBrush(string color)
        {
            return new SolidColorBrush(GetStrColor(color));
        }

        /// <summary>
        /// The same colour with the given hex alpha, e.g. "0A".
        /// </summary>
        public static Color ColorAddTransparency(Color color, string alpha)
        {
            return Color.FromArgb(Convert.ToByte(alpha, 16), color.R, color.G, color.B);
        }
    }
}
