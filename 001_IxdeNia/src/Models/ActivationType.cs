namespace IxdeNia.Models
{

    /// <summary>
    /// 激活类型
    /// </summary>
    public enum ActivationType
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
        /// 激活失败
        /// </summary>
        Failed,

        /// <summary>
        /// 激活成功
        /// </summary>
        Succes

    }
}
