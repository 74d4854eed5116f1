namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// 反馈信息界面状态
    /// </summary>
    internal enum FeedBackState
    {
        /// <summary>
        /// 初始状态
        /// </summary>
        None,

        /// <summary>
        /// 正在发送
        /// </summary>
        IsSending,

        /// <summary>
        /// 发送成功
        /// </summary>
        SendSuccess,

        /// <summary>
        /// 发送失败
        /// </summary>
        SendFailed
    }
}
