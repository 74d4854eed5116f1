namespace IxdeNia.Models
{

    /// <summary>
    /// 气泡状态
    /// </summary>
    public enum ToastType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 加载中...
        /// </summary>
        Loading,
        /// <summary>
        /// 查看刷新
        /// </summary>
        Refresh,
        /// <summary>
        /// 开始激活
        /// </summary>
        Activation,
        /// <summary>
        /// 开始登录
        /// </summary>
        Login,
        /// <summary>
        /// 订单失败反馈
        /// </summary>
        OrderFailedFeedBack,
        /// <summary>
        /// 延迟支付订单反馈
        /// </summary>
        PayDelayFeedBack,
        /// <summary>
        /// 与服务器断开连接
        /// </summary>
        InternetError,
        /// <summary>
        /// 网络不畅
        /// </summary>
        Networkerror
    }
}
