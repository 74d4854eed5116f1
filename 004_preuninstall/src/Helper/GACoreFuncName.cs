using System.ComponentModel;

namespace preuninstall.Helper
{
    /// <summary>
    /// 核心功能名称
    /// </summary>
    public enum GACoreFuncName
    {
        /// <summary>
        /// 核心功能名称：
        /// </summary>
        [Description("null")]
        Null,

    }
}
