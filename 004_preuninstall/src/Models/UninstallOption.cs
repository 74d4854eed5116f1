namespace preuninstall.Models
{
    /// <summary>
    /// 卸载原因
    /// </summary>
    public enum UninstallOption:byte
    {
        /// <summary>
        /// 默认选择
        /// </summary>
        None,

        /// <summary>
        /// 用户反映数据不准
        /// </summary>
        Data,
        /// <summary>
        /// 软件的价格偏高
        /// </summary>
        Price,
        /// <summary>
        /// 用习惯了同类软件
        /// </summary>
        Use,
        /// <summary>
        /// 允许容易崩溃或出现故障
        /// </summary>
        Crash,
        /// <summary>
        /// 没有自己需要的功能
        /// </summary>
        Feature,

        /// <summary>
        /// 我想说 其他 原因
        /// </summary>
        Other,
        /// <summary>
        /// 正在使用同类软件
        /// </summary>
        Competitors,
        /// <summary>
        /// 再用一下看看
        /// </summary>
        Retain,
    }
}
