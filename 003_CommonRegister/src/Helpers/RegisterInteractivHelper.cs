/*
 * Reacts to register view model events with analytics and a login-expired prompt. The single
 * instance, created when the class is first used, subscribes to the static RegisterViewModelBase
 * events in its constructor. After a logon, successful or not, it records a result category. When
 * a background logon fails, or a permission check finds a blacklisted account, it shows an expiry
 * dialog on the UI thread and can open the logon view from there.
 */
using CommonRegister.Enums;
using CommonRegister.Models;
using CommonRegister.ViewModels;
using CommonRegister.Views.ViewControls;
using System;
using System.Windows;

namespace CommonRegister.Helpers
{
   internal class RegisterInteractivHelper
    {
        /// <summary>
        /// Eager creation means the event handlers are attached as soon as Instance is first read,
        /// and no later.
        /// </summary>
        private static RegisterInteractivHelper _instance = new RegisterInteractivHelper();
        public static RegisterInteractivHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        protected RegisterInteractivHelper()
        {
            InitViewModelEvents();
        }

        protected void InitViewModelEvents()
        {
            try
            {
                // FunStarted and FunResult are empty, so these two subscriptions have no effect.
                RegisterViewModelBase.VMActionProcessStartedWithArg += FunStarted;

                RegisterViewModelBase.VMActionProcessEnded += OnVMActionProcessEndedForGA;

                RegisterViewModelBase.VMActionProcessEnded += OnVMActionProcessEndedForTipsAtUnloginSucces;

                RegisterViewModelBase.VMActionResult += FunResult;
            }
            catch
            {

            }
        }

        protected void FunStarted(EnumCommonRegisterOperateType type, VMArg<Object, bool> args, ViewDataBase database)
        {
        }

        /// <summary>
        ///         google analytics 收集数据
        /// </summary>
        /// <param name="operatetype"></param>
        /// <param name="viewData"></param>
        protected void OnVMActionProcessEndedForGA(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            // Only foreground and background logon results are reported, and all other operations
            // are ignored.
            if (operatetype != EnumCommonRegisterOperateType.LogOnBackground && operatetype != EnumCommonRegisterOperateType.LogOn)
            { return; }
            if (viewData.ResultType == EnumResultType.Passed)
            {
                CommonUrlAction.OnGACollect("LoginCheck", "ResultOfLoginCheckOnServer", "LoginCheckSuccess");
            }
            else
            {
                CommonUrlAction.OnGACollect("LoginCheck", "ResultOfLoginCheckOnServer", "LoginCheckFailed");
                // Every failure sends the generic LoginCheckFailed event and then one specific
                // reason. For example, an Expired result sends LoginCheckFailed followed by
                // RegCodeExpired, and any unlisted result type sends OtherError.
                switch (viewData.ResultType)
                {
                    case EnumResultType.EmailError:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "EmailError");
                        break;
                    case EnumResultType.VertifyCodeError:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "RegCodeError");
                        break;
                    // Verify failures and both blacklist kinds are all reported as InvalidRegCode.
                    case EnumResultType.VertifyFailed:
                    case EnumResultType.BlackList:
                    case EnumResultType.AccountBlackList:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "InvalidRegCode");
                        break;
                    case EnumResultType.Expired:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "RegCodeExpired");
                        break;
                    case EnumResultType.Cracked:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "NoOrderForRegCod");
                        break;
                    case EnumResultType.PCLimited:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "ExceededComputers");
                        break;
                    case EnumResultType.NetworkError:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "NetworkError&TimeOut");
                        break;
                    default:
                        CommonUrlAction.OnGACollect("LoginCheck", "LoginExceptionReminder", "OtherError");
                        break;
                }
            }
        }

        /// <summary>
        /// 未登录状态下提示
        /// </summary>
        /// <param name="operatetype"></param>
        /// <param name="viewData"></param>
        protected void OnVMActionProcessEndedForTipsAtUnloginSucces(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            //添加了获取权限时检测到黑名单的对话框
            if (viewData.ResultType == EnumResultType.Passed)
            {
                return;
            }
            // The prompt appears only for a blacklisted permission check, or for any failed
            // background logon outside a toolkit sub-program. Other failures show nothing.
            bool needShow = false;
            if (operatetype == EnumCommonRegisterOperateType.GetPermissions)
            {
                if (viewData.ResultType == EnumResultType.BlackList || viewData.ResultType == EnumResultType.AccountBlackList)
                {
                    needShow = true;
                    // Clearing the user info makes the blacklisted account appear logged out in
                    // the logon view model.
                    NewRegisterBuyHelper.LogonViewModel.ViewData.UserInfo = null;
                }
            }
            else if (operatetype == EnumCommonRegisterOperateType.LogOnBackground)
            {
                if (!ToolKitSupport.IsToolkitSubProgram)
                {
                    needShow = true;
                }
            }
            if (needShow)
            {
                // If the logon view is already open, no dialog is stacked on it, and ResultValue
                // is set to 0 instead.
                if (CommonRegister.HelpersInternal.DialogHelper.IsShowing(typeof(LogonView)))
                {
                    viewData.ResultValue = 0;
                }
                else
                {
                    // The dialog has an OK button and an empty cancel text. OK opens the logon
                    // view, while any other close only records the close event.
                    Action act = () =>
                    {
                        String cancelContent = "";
                        String okContent = CommonRegister.HelpersInternal.ViewHelper.GetResource("ComRg_Text_OK");
                        MessageBoxView view = new MessageBoxView(CommonRegister.HelpersInternal.ViewHelper.GetResource("ComRg_Text_Your_login_has_expired_Please_log_in_again_"), okContent, cancelContent);
                        CommonRegister.HelpersInternal.DialogHelper.ShowSingtonDialog(view, 422);
                        CommonUrlAction.OnGACollect("DialogOfLoginExpired", "CloseDialogOfLoginExpired");
                        // DialogResult is a nullable bool, so a dialog closed without a choice
                        // (null) counts the same as false.
                        if (true == view.DialogResult)
                        {
                            CommonUrlAction.OnGACollect("DialogOfLoginExpired", "OKButtonClicks");
                            NewRegisterBuyHelper.ShowLogonView();
                        }
                    };
                    // Without a running Application nothing is shown. Invoke blocks the raising
                    // thread until the dialog closes.
                    System.Windows.Threading.Dispatcher threadDispatcher = Application.Current?.Dispatcher;
                    threadDispatcher?.Invoke(act);
                }
            }
        }


        protected void FunResult(EnumResultType type, ViewDataBase database)
        {
        }
    }
}
