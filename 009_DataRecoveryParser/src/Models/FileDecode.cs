using System;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// These are sequential values, where None is 0, not bits. Any combined value is meaningless.
    /// </summary>
    [Flags]
    public enum FileDecode : byte
    {
        None,
        /// <summary>
        /// 完整
        /// </summary>
        Normal,
        /// <summary>
        /// 文件，图片预览失败
        /// </summary>
        Fail,
        /// <summary>
        /// 默认的图标,不是解析出来的
        /// </summary>
        Icon
    }
}
