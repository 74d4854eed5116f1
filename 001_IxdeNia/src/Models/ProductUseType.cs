namespace IxdeNia.Models
{
    /// <summary>
    /// 用户方式
    /// </summary>
    public enum ProductUseType
    {
        /// <summary>
        /// 点击购买链接
        /// </summary>
        BuyPage = 1,
        /// <summary>
        /// 通过活动链接
        /// </summary>
        CampaignPage = 2,
        /// <summary>
        /// 内置官网购买
        /// </summary>
        InBuiltBuy = 3,
        /// <summary>
        /// 首页左侧按钮购买
        /// </summary>
        Other = 9

    }
}
