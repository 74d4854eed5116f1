namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// Member order sets the numeric values; the view model and the windows switch on these states.
    /// </summary>
    internal enum RegisterState
    {
        None,

        /// <summary>
        /// 可以注册
        /// </summary>
        CanRegister,
        /// <summary>
        /// 正在注册
        /// </summary>
        IsRegisting,
        /// <summary>
        /// 注册成功
        /// </summary>
        RegisterSuccess,
        /// <summary>
        /// 脱机注册
        /// </summary>
        RegisterOutOffNetWork,
        /// <summary>
        /// 注册失败
        /// </summary>
        RegisterFailed,

        /// <summary>
        /// 黑名单或没有账户
        /// </summary>
        BlackOrWithOutAccount
    }
}
