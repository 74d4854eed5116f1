using System.Windows.Markup;

namespace CommonRegister.Models.HttpJsons
{
    /// <summary>
    /// 登录账户订单数据
    /// </summary>
    public class AccountOrdersResponseData
    {
        /// <summary>
        /// 订单数据列表
        /// </summary>
        public ProductOrderInfo[] orders { get; set; }
    }

    /// <summary>
    /// 产品订单信息
    /// </summary>
    public class ProductOrderInfo
    {
        /// <summary>
        /// 付款平台订单ID
        /// </summary>
        public string platform_oid { get; set; }

        /// <summary>
        /// 客户自定义订单ID
        /// </summary>
        public string custom_oid { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public float amount { get; set; }

        /// <summary>
        /// 货币类型
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// 订单状态 0 待支付 1 已支付 -1 支付失败
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 订单创建时间
        /// </summary>
        public int create_time { get; set; }

        /// <summary>
        /// 产品名
        /// </summary>
        public string goods_name { get; set; }

        /// <summary>
        /// 格式化数据
        /// </summary>
        public string FormatAmount => $"{this.amount} ({this.currency})";
    }
}
