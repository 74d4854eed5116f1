/*
 * Plain data classes that Newtonsoft.Json fills from the server's snake_case JSON keys, as named
 * in each JsonProperty attribute. ProductComboServer deserializes a list of Combo from the goods
 * response. BuyProductcComboServer copies a Combo's cart, site id, id, currency and language into
 * its cart request, then deserializes the reply's data into ShoppingCart. PayYesOrderDetailSever
 * deserializes the order reply's data into OrderInformation, with its ItemPro lines. StyleResource
 * and Commons have no JSON attributes and map by property name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxdeNia.Models
{
    [Serializable]
    public class Combo
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("site_id")]
        public int SiteId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("price")]
        public double Price { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("support_renewal")]
        public int IsSupportRenewal { get; set; }

        [JsonProperty("renewal_price")]
        public double RenewalPrice { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("recommend")]
        public int Recommend { get; set; }

        [JsonProperty("former_price")]
        public double FormerPrice { get; set; }

        [JsonProperty("payment_methods")]
        public List<PaymentMethod> PaymentMethods { get; set; }

        /// <summary>
        /// Copied unchanged into the cart parameter when BuyProductcComboServer builds a fresh cart
        /// request.
        /// </summary>
        [JsonProperty("cart")]
        public int Cart { get; set; }

        /// <summary>
        /// This property has no JsonProperty, so it maps only under its own name. None of the
        /// snake_case server keys match it, so it keeps the default false after deserialization
        /// unless the payload carries a matching key.
        /// </summary>
        public bool IsChecked { get; set; }

    }

    [Serializable]
    public class PaymentMethod
    {
        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
    [Serializable]
    public class OrderInformation
    {
        [JsonProperty("custom_oid")]
        public string CustomOid { get; set; }
        [JsonProperty("platform_oid")]
        public string PlatformOid { get; set; }
        [JsonProperty("platform_type")]
        public int PlatformType { get; set; }
        [JsonProperty("create_time")]
        public string CreateTime { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        /// <summary>
        /// Each ItemPro is one order line, carrying its own amount, currency, quantity,
        /// registration code and download link.
        /// </summary>
        [JsonProperty("items")]
        public List<ItemPro> Items { get; set; }
    }
    [Serializable]
    public class ItemPro
    {
        [JsonProperty("amount")]
        public double Amount { get; set; }
        [JsonProperty("reg_code")]
        public string RegCode { get; set; }
        [JsonProperty("goods_name")]
        public string GoodsName { get; set; }
        [JsonProperty("pid")]
        public int Pid { get; set; }
        [JsonProperty("download_url")]
        public string DownloadUrl { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
    }
    [Serializable]
    public class ShoppingCart
    {
        #region new
        /// <summary>
        /// The property is named CustomId, but it binds to the custom_oid key, the same key that
        /// OrderInformation exposes as CustomOid.
        /// </summary>
        [JsonProperty("custom_oid")]
        public string CustomId { get; set; }
        [JsonProperty("body")]
        public string Body { get; set; }
        [JsonProperty("scene")]
        public string Scene { get; set; }
        [JsonProperty("token")]
        public string Token { get; set; }
        /// <summary>
        /// This is nullable, so a missing or null create_time deserializes without error.
        /// OrderInformation keeps its create_time as a string instead.
        /// </summary>
        [JsonProperty("create_time")]
        public int? CreateTime { get; set; }

        [JsonProperty("goods_name")]
        public string GoodsName { get; set; }
        /// <summary>
        /// The amount is held as a string here, while Combo and ItemPro hold money as double.
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }
        [JsonProperty("vendor")]
        public string Vendor { get; set; }
        [JsonProperty("cart")]
        public int Cart { get; set; }
        #endregion
    }
    public class StyleResource
    {
        public EmbeddedPurchase EmbeddedPurchases { get; set; }
        public Commons Common { get; set; }
    }

    public class Commons
    {
        /// <summary>
        /// The lower-case name has no JsonProperty, so it binds directly to a product_name key.
        /// </summary>
        public string product_name { get; set; }
    }
}
