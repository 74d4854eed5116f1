using System.ComponentModel;

namespace preuninstall.Helper
{
    /// <summary>
    /// 核心事件的关键节点判定类型
    /// </summary>
    public enum GACoreEventType
    {
        /// <summary>
        /// 关键节点
        /// </summary>
        [Description("关键节点")]
        Keypoint,
        /// <summary>
        /// 核心功能节点
        /// </summary>
        [Description("核心功能节点")]
        CoreFuncEvent,
    }
}
