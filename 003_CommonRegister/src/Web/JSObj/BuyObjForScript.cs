/*
 * Exposes methods that page script can call. Each method forwards its string argument to the
 * matching Action field. If that field is unassigned, the call does nothing.
 */
using System;

namespace CommonRegister.Web.JSObj
{
    /// <summary>
    /// 注意JS调C#时，使用的对象需要增加属性[System.Runtime.InteropServices.ComVisible(true)]
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BuyObjForScript
    {
        public Action<string> ActionGetOrderInfo;
        public Action<string> ActionGetAgreementUrl;

        public void getOrderInfo(string msg)
        {
            ActionGetOrderInfo?.Invoke(msg);
        }
        public void getAgreementUrl(string url)
        {
            ActionGetAgreementUrl?.Invoke(url);
        }
    }
}
