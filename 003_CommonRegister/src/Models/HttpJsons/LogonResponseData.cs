/*
 * Holds the identity and token fields of a logon result and, in LogonAuthData, the license counts
 * and expiry time. LogonAuthData also works out whether the license has expired and defines
 * equality over its license fields. The auth field starts out as an empty LogonAuthData, so its
 * members can be read right after construction.
 */
using System;

namespace CommonRegister.Models.HttpJsons
{
    public class LogonResponseData
    {
        public string uid { get; set; }
        public ulong login_time { get; set; }
        public string access_token { get; set; }
        /// <summary>
        /// 登录邮箱地址
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 登录手机号
        /// </summary>
        public string phone { get; set; }
        public string Password { get; set; }
        public string RegisterPCID { get; set; }

        /// <summary>
        /// Starts with expire_time 0, which IsExpired treats as never expiring.
        /// </summary>
        public LogonAuthData auth { get; set; } = new LogonAuthData();
    }

    /// <summary>
    /// 授权过期时间
    /// </summary>
    public class LogonAuthData
    {
        /// <summary>
        /// 过期时间
        /// </summary>
        public ulong expire_time { get; set; }

        /// <summary>
        /// 可用的设备批量授权数量
        /// </summary>
        public int pcs { get; set; }
        public int used_pcs { get; set; }
        public int total_pcs { get; set; }
        /// <summary>
        /// 可用的单台电脑授权数量
        /// </summary>
        public int devices { get; set; }
        public int used_devices { get; set; }
        public int total_devices { get; set; }

        /// <summary>
        /// Reads expire_time as seconds since the Unix epoch and compares it with the local clock:
        /// 0 gives false, while 60, one minute after the epoch, gives true.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                var expTimeStamp = expire_time;
                // A stamp of 0 means no expiry was set, so it counts as not expired.
                if (expTimeStamp == 0)
                    return false;
                // Takes the Unix epoch as UTC and converts it to local time, so adding the seconds
                // gives a local DateTime that can be compared with DateTime.Now.
                var timeStampStartTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                var expDateTime = timeStampStartTime.AddSeconds(expTimeStamp);
                return System.DateTime.Now > expDateTime;
            }
        }

        public string kit_reg_code { get; set; }
        // 因主旨统一用这个ID（主旨4.2中的code），不用全局pid
        public string parent_pid { get; set; }

        /// <summary>
        /// Compares the nine license fields and nothing else. Because of the exact-type check, a
        /// ProductPermission never equals a plain LogonAuthData, and two ProductPermission objects
        /// with equal license fields compare equal even if pid or product_name differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null || this.GetType() != obj.GetType()) { return false; }

            if(obj is LogonAuthData data)
            {
                return expire_time == data.expire_time
                    && pcs == data.pcs
                    && total_pcs == data.total_pcs
                    && used_pcs == data.used_pcs
                    && devices == data.devices
                    && total_devices == data.total_devices
                    && used_devices == data.used_devices
                    && parent_pid == data.parent_pid
                    && kit_reg_code == data.kit_reg_code;
            }

            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
