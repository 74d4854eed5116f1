namespace CommonRegister.Models.HttpJsons
{
    /// <summary>
    /// Login request for email, SMS code or third-party sign-in. Property names serialize as JSON
    /// keys as written, so renaming or recasing one changes what the server receives. Which of
    /// password, sms_code and third_verify_info is filled depends on the login method. Unused
    /// fields stay null, or 0 for pid and platform; a platform of 0 already means mac.
    /// </summary>
    public class LogonRequestJson
    {
        /// <summary>
        /// 登录的产品ID
        /// </summary>
        public int pid { get; set; }

        ////<summary>
        ///登录方式（邮箱登录）
        ////如果邮箱登录，参数为邮箱地址
        ////如果是手机号登录，参数为手机号
        ///</summary>
        public string username { get; set; }

        /// <summary>
        /// 短信验证码（短信登录时需要填写此参数）
        /// </summary>
        public string sms_code { get; set; }

        /// <summary>
        /// 邮箱登录必须是用户设置好的密码
        /// 短信验证码登录不需要此参数
        /// </summary>
        public string password { get; set; }

        ////<summary>
        ///uuid
        ////<summary>
        public string uuid { get; set; }

        /// <summary>
        /// 设备信息（设备名,版本号）
        /// </summary>
        public string[] devices { get; set; }

        /// <summary>
        /// 许可证ID
        /// </summary>
        public string license_id { get; set; }

        /// <summary>
        /// 第三方授权信息
        /// </summary>
        public ThirdVertifyInfo third_verify_info { get;set; }
        /// <summary>
        /// 0-mac 1-windows 2-linux
        /// </summary>
        public int platform { get; set; }
        /// <summary>
        /// 设备ip
        /// </summary>
        public string ip { get; set; } 
        /// <summary>
        /// 设备硬件信息
        /// </summary>
        public string equipment { get; set; }
    }

    /// <summary>
    /// 第三方授权信息
    /// </summary>
    public class ThirdVertifyInfo
    { 
        /// <summary>
        /// 第三方Code
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 第三方UserID
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 第三方用户昵称
        /// </summary>
        public string fullName { get; set; }
        /// <summary>
        /// 第三方IdentityToken
        /// </summary>
        public string identityToken { get; set; }
    }
}
