using System.Security.Authentication;
using CommonRegister.HelpersInternal;
using CommonRegister.Helpers;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Enums;

namespace CommonRegister.Models
{
    /// <summary>
    /// 登录界面的ViewData
    /// </summary>
    internal class LogonViewData : ViewDataBase
    {
        #region Fields

        private LogonResponseData _data;
        private string _account;
        private string _ExpireTime;
        private string _UsedPCInfo;
        private string _UsedDeviceInfo;

        private bool _isGettingAuth;

        //Error

        private int _registerDeviceResult;

        #endregion

        #region Public Propertys

        /// <summary>
        /// Also notifies IsRegisted, which is derived from this value.
        /// </summary>
        public LogonResponseData UserInfo { get { return _data; } set { _data = value; RaisePropertyChanged("UserInfo"); RaisePropertyChanged("IsRegisted"); } }

        /// <summary>
        /// 邮箱前缀
        /// </summary>
        public string Account { get { return _account; } set { _account = value; RaisePropertyChanged("Account"); } }

        /// <summary>
        /// 有效期
        /// </summary>
        public string ExpireTime { get { return _ExpireTime; } set { _ExpireTime = value; RaisePropertyChanged("ExpireTime"); } }

        /// <summary>
        /// 已分配主机数及分配数
        /// </summary>
        public string UsedPCInfo { get { return _UsedPCInfo; } set { _UsedPCInfo = value; RaisePropertyChanged("UsedPCInfo"); RaisePropertyChanged("UsedpcInfoBrush"); } }

        /// <summary>
        /// 已分配设备数及分配数
        /// </summary>
        public string UsedDeviceInfo { get { return _UsedDeviceInfo; } set { _UsedDeviceInfo = value; RaisePropertyChanged("UsedDeviceInfo"); RaisePropertyChanged("UsedDeviceInfoBrush"); } }

        /// <summary>
        /// Black while a computer slot is free or the limit is unlimited (-1), red once used
        /// reaches total. Falls back to black when UserInfo or auth is missing.
        /// </summary>
        public System.Windows.Media.Brush UsedpcInfoBrush
        {
            get
            {
                try
                {
                    var authData = this.UserInfo.auth;
                    if (authData.total_pcs == -1 || authData.used_pcs < authData.total_pcs)
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 47, 47));
                    }
                }
                catch
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }
            }
        }

        /// <summary>
        /// Same rule as the PC brush, applied to device counts.
        /// </summary>
        public System.Windows.Media.Brush UsedDeviceInfoBrush
        {
            get
            {
                try
                {
                    var authData = this.UserInfo.auth;
                    if (authData.total_devices == -1 || authData.used_devices < authData.total_devices)
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    }
                    else
                    {
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 47, 47));
                    }
                }
                catch
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                }
            }
        }

        /// <summary>
        /// 正在获取得到授权信息
        /// </summary>
        public bool IsGettingAuth { get { return _isGettingAuth; } set { _isGettingAuth = value; RaisePropertyChanged("IsGettingAuth"); } }

        //网络相关

        /// <summary>
        /// 注册设备返回值
        /// </summary>
        public int RegisterDeviceResult { get { return _registerDeviceResult; } set { _registerDeviceResult = value; RaisePropertyChanged("RegisterDeviceResult"); } }

        /// <summary>
        /// 已经登陆过了
        /// </summary>
        public bool IsRegisted
        {
            get
            {
                var userinfo = UserInfo;
                if (userinfo == null) return false;
                if (CodeHelper.IsOldVertifyCode(userinfo.Password))
                {
                    //老注册码不需要返回的token
                    return true;
                }
                else
                {
                    //新版注册码没返回token的话不能登陆
                    if (string.IsNullOrWhiteSpace(userinfo.access_token))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion
    }
}
