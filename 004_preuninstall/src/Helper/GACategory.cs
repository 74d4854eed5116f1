namespace preuninstall.Helper
{
    /// <summary>
    /// GA事件分类
    /// </summary>
    public enum GACategory : byte
    {
        /// <summary>
        /// 用户操作
        /// </summary>
        UserOperation,
        /// <summary>
        /// CorePublic模块
        /// </summary>
        CorePublicModule,
    }
}
