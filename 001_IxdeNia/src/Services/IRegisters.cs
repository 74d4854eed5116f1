namespace IxdeNia.Services
{
    /// <summary>
    /// This contract covers two registration paths, phone number and e-mail plus verification code.
    /// Each path has a status property, a register call that returns bool, and a setter that fills
    /// in values on the registration window.
    /// </summary>
    public interface IRegisters
    {
        /// <summary>
        /// 是否注册绑定过 手机号码和账户邮箱
        /// </summary>
        bool IsRegister { get; }

        /// <summary>
        /// 拿到已经注册的手机号码
        /// </summary>
        /// <returns></returns>
        string GetRegisterPhone();

        /// <summary>
        /// 判断是邮箱和验证码是否注册成功
        /// </summary>
        bool IsEmailRegister { get; }

        /// <summary>
        /// 拿到邮箱和验证码
        /// </summary>
        /// <param name="email"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        bool IEmailAndCodeRegister(string email, string code);

        /// <summary>
        /// 注册手机号码
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        bool IPhoneRegister(string phone);

        /// <summary>
        /// 在注册界面设置email 和 code
        /// </summary>
        /// <param name="email"></param>
        /// <param name="code"></param>
        void SetEmailAndCodeOnRegisterWin(string email, string code);

        /// <summary>
        /// 是否需要通过手机号码，获取激活码
        /// </summary>
        /// <param name="phone"></param>
        void SetPhoneOnRegisterWin(string phone);
    }
}
