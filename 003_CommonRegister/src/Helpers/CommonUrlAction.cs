/*
 * Lets the host application plug its own behavior into the registration UI. It exposes static
 * events and delegate fields that the host sets, and internal On* methods that the UI calls to
 * raise them. Each On* method passes the raise to TryInvoke inside a lambda, so an exception from
 * a host handler is logged through LogHelper.WriteExceptionLog and never reaches the caller. A
 * hook nobody set is skipped by the null-conditional call, so raising it does nothing. Events
 * accept several handlers through +=, while each public delegate field holds one delegate that a
 * new assignment replaces.
 */
using System;
using System.Runtime.CompilerServices;
using TS.Base;
using CommonRegister.ViewModels;
using CommonRegister.Models;
using DllWrapper.Register;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// All members are static, so there is no per-instance state. Instance is marked Obsolete with
    /// the error flag set, so any code that references it fails to compile.
    /// </summary>
    public class CommonUrlAction
    {
        /// <summary>
        /// 获取压缩日志的函数，注册工具内部没有实现压缩日志功能，开发可以在事件中自行添加压缩日志逻辑。
        /// 注：如果需要压缩开发程序日志，可以通过获取LogBase/LogHelper.Logger的路径获取对应path，再进行压缩
        /// 返回压缩后日志路径
        /// </summary>
        public static Func<string> CompressLog;
        /// <summary>
        /// 打开购买网址事件,参数为购买类型
        /// </summary>
        public static event Action<EnumBuyType> BuyProductAction;
        /// <summary>
        /// 联系我们按钮，参数允许为空
        /// </summary>
        public static event Action CustomerCenterAction;
        /// <summary>
        /// 技术支持事件
        /// </summary>
        public static event Action SupportAction;
        /// <summary>
        /// 查询注册信息按钮，参数需要为空
        /// </summary>
        public static event Action RegisterQueryAction;
        /// <summary>
        /// 注册成功且导航跳转地址开启状态时触发。导航地址可以通过远程配置修改。
        /// </summary>
        public static event Action ThanksRegisterAction;
        /// <summary>
        /// 产品注销成功时触发
        /// </summary>
        public static event Action UnRegisterSuccessAction;
        /// <summary>
        /// Logs the lambda's generated method name rather than the handler's own name. A null
        /// action throws before the try and is not caught.
        /// </summary>
        private static void TryInvoke(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch(Exception ex)
            {
                string methodName=action.Method.Name;
                LogHelper.WriteExceptionLog($@"TryInvoke {methodName} Exception.", ex);
            }
        }
        /// <summary>
        /// Passes the EnumBuyType value unchanged to every BuyProductAction subscriber.
        /// </summary>
        internal static void OnOfficalBuyProduct(EnumBuyType isOpenBrowser)
        {
            TryInvoke(() =>
            {
                BuyProductAction?.Invoke(isOpenBrowser);
            });            
        }
        /// <summary>
        /// OpenBrowserAction is a field rather than an event, so the host must assign it. With
        /// nothing assigned, the url is dropped and this code opens no browser.
        /// </summary>
        internal static void OnOpenBrowser(string url)
        {
            TryInvoke(() =>
            {
                OpenBrowserAction?.Invoke(url);
            });            
        }
        internal static void OnContactUs()
        {
            TryInvoke(() =>
            {
                CustomerCenterAction?.Invoke();
            });
        }
        internal static void OnSupport()
        {
            TryInvoke(() =>
            {
                SupportAction?.Invoke();
            });
        }
        internal static void OnRegisterQuery()
        {
            TryInvoke(() =>
            {
                RegisterQueryAction?.Invoke();
            });
        }
        internal static void OnRegisterSuccessNaviWebUrl()
        {
            TryInvoke(() =>
            {
                ThanksRegisterAction?.Invoke();
            });
        }
        internal static void OnUnRegisterSuccess()
        {
            TryInvoke(() =>
            {
                UnRegisterSuccessAction?.Invoke();
            });
        }
        /// <summary>
        /// 打开浏览器的动作。参数为url。自行打开该url。
        /// </summary>
        public static Action<string> OpenBrowserAction;
        /// <summary>
        /// 已弃用！该对象的方法已全部改成静态方法，请直接使用CommonUrlAction。
        /// </summary>
        [Obsolete("此方法已无效，该对象的方法已全部改成静态方法，将解决方案中所有的CommonUrlAction.Instance替换成CommonUrlAction即可",true)]
        public static CommonUrlAction Instance;
        /// <summary>
        /// 注册状态进行改变时，触发。实时返回注册的请求结果，注册的参数，注册的状态与注册的条件。
        /// - 1.用户关闭注册窗口时，状态将直接改变为noRegister，并返回原始激活参数，此时的激活参数可以用于测试与查看，以及记录日志
        /// - 2.注册请求发出时，状态将变为registering，并返回正式的激活参数
        /// - 3.注册请求返回时，状态将变为yesRegister之类的状态，激活参数为正式的激活参数
        /// </summary>
        public static Action<RegisterResult, RegisterInfoModel> RegisterStateChangedAction;

        /// <summary>
        /// GA回调统计函数 
        /// </summary>
        public static Action<string, string,string> GACollectAction;
        /// <summary>
        /// rim defaults to null, so RegisterStateChangedAction handlers must accept a missing
        /// RegisterInfoModel.
        /// </summary>
        internal static void OnRegisterStateChanged(RegisterResult r,RegisterInfoModel rim = null)
        {
            TryInvoke(() =>
            {
                RegisterStateChangedAction?.Invoke(r,rim);
            });
        }
        /// <summary>
        /// When the caller omits label, it defaults to an empty string, never null.
        /// </summary>
        internal static void OnGACollect(string cate, string action,string label="")
        {
            TryInvoke(() =>
            {
                GACollectAction?.Invoke(cate, action, label);
            });
        }
        /// <summary>
        /// Raises OrderFAQAction, which is declared below. Like the other hooks, it does nothing
        /// when no handler is attached.
        /// </summary>
        internal static void OnOrderProblem()
        {
            TryInvoke(() =>
            {
                OrderFAQAction?.Invoke();
            });
        }
        public static event Action OrderFAQAction;

    }
}
