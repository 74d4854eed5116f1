namespace preuninstall.Helper
{
    /// <summary>
    /// GA事件动作
    /// </summary>
    public enum GAction : byte
    {
        /// <summary>
        /// 用户卸载选择
        /// </summary>
        UserOperation_UninstallChoice,
        /// <summary>
        /// 用户选择其他
        /// </summary>
        UserOperation_UniOtherReason,
        /// <summary>
        /// 用户周包月询问
        /// </summary>
        UserOperation_WeekBuyAsk,
        /// <summary>
        /// 用户周包月购买点击
        /// </summary>
        UserOperation_WeekBuyClick,
        /// <summary>
        /// 卸载
        /// </summary>
        CorePublicModule_Uninstall,
    }
}
