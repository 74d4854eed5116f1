/*
 * Shows modal dialogs over the application's main window and tracks the open ones in a static
 * dictionary. The key is the content type, or DialogBase for the singleton variant. Opening a
 * dialog for a key that already has one closes the old window first, and each window's Closed
 * handler removes its entry. IsShowing tests a key. GAConst holds the analytics category names.
 */
using CommonRegister.Helpers;
using CommonRegister.ViewModels;
using CommonRegister.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CommonRegister.HelpersInternal
{
    public class DialogHelper
    {
        /// <summary>
        /// Entries are added just before ShowDialog and removed by the window's Closed handler.
        /// </summary>
        static Dictionary<Type, DialogBase> _dicShowing = new Dictionary<Type, DialogBase>();
        /// <summary>
        /// ShowDialog is modal, so this call blocks until the new window closes.
        /// </summary>
        private static void ShowDialog(object content, Func<DialogBase> funcCreatNewDialog, double width = 700, string title = "", Func<bool> funcClickCloseButton = null, bool isSignton = false)
        {
            var typeContent = content.GetType();
            if (isSignton)
            {
                typeContent = typeof(DialogBase);
            }

            _dicShowing.TryGetValue(typeContent, out var dialogWindow);
            if (dialogWindow != null)
            {
                try
                {
                    // Closing the old window fires its Closed handler, which removes the
                    // dictionary entry, so the later Add does not meet a duplicate key.
                    dialogWindow.Close();
                }
                catch { }
                dialogWindow = null;
            }
            if (dialogWindow == null)
            {
                dialogWindow = funcCreatNewDialog?.Invoke();
                // The main window cannot own itself, so in that case the window is centered on the
                // screen instead.
                if (dialogWindow != Application.Current.MainWindow)
                {
                    dialogWindow.Owner = Application.Current.MainWindow;
                    dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                dialogWindow.Closed += (s, e) => _dicShowing.Remove(typeContent);
                dialogWindow.FuncManualCloseResult = funcClickCloseButton;
            }
            // The width is the content width plus the window's horizontal padding; for example 700
            // with 10 on each side gives 720.
            dialogWindow.Width = width + dialogWindow.Padding.Left + dialogWindow.Padding.Right;
            dialogWindow.SetContent(content);
            dialogWindow.ResizeMode = ResizeMode.NoResize;
            dialogWindow.Title = title;

            // A freshly created window is not loaded yet, so this branch registers it and shows it
            // modally.
            if (!dialogWindow.IsLoaded)
            {
                _dicShowing.Add(typeContent, dialogWindow);
                dialogWindow.ShowDialog();
            }
        }

        static DialogBase CreateNewDialog()
        {
            var winAlert = new DialogNormal();
            CommonAttachedHelper.SetCornerRadius(winAlert, ResourceDictionaryHelper.WindowCorner);
            if (ResourceDictionaryHelper.WindowShadow != null)
            {
                winAlert.Effect = ResourceDictionaryHelper.WindowShadow;
            }

            return winAlert;
        }

        public static void ShowSingtonDialog(object content, double width = 700, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content, CreateNewDialog, width, title, funcClickCloseButton, true);
        }

        public static void ShowDialog(object content, double width = 700, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content, CreateNewDialog, width, title, funcClickCloseButton);
        }

        /// <summary>
        /// An opaque variant: no transparency, no padding and no corner radius, a 1-pixel border
        /// instead, and a default width of 670.
        /// </summary>
        public static void ShowNoTransparencyDialog(object content, double width = 670, string title = "", Func<bool> funcClickCloseButton = null)
        {
            ShowDialog(content,
                () =>
                {
                    var winAlert = new DialogNormal
                    {
                        AllowsTransparency = false,
                        Padding = new Thickness(0),
                        BorderBrush = ResourceDictionaryHelper.WindowBorderBrush,
                        BorderThickness = new Thickness(1),
                    };
                    CommonAttachedHelper.SetCornerRadius(winAlert, default(CornerRadius));
                    return winAlert;
                }, width, title, funcClickCloseButton);
        }

        /// <summary>
        /// Pass the content type, or typeof(DialogBase) for dialogs opened with ShowSingtonDialog.
        /// </summary>
        public static bool IsShowing(Type type)
        {
            return _dicShowing.Keys.Contains(type);
        }
    }
    /// <summary>
    /// These are category names for analytics events, matching strings passed to
    /// CommonUrlAction.OnGACollect, such as "LoginCheck".
    /// </summary>
    class GAConst
    {
        public const string CATE_BuyFunction_CN = "BuyFunction_CN";
        public const string CATE_LoginDialog = "LoginDialog";
        public const string CATE_LoginCheck = "LoginCheck";
        public const string CATE_AccountCenterDialog = "AccountCenterDialog";
        public const string CATE_PageOfAccountInfo = "PageOfAccountInfo";
        public const string CATE_PageOfProductPermission = "PageOfProductPermission";
        public const string CATE_PageOfOrders = "PageOfOrders";
        public const string CATE_NewDeviceAccess = "NewDeviceAccess";
        public const string CATE_DialogOfDeviceLimited = "DialogOfDeviceLimited";
        public const string CATE_DialogOfLoginExpired = "DialogOfLoginExpired";
        public const string CATE_DialogOfOtherError = "DialogOfOtherError";
        public const string CATE_Development = "Development";
    }
}
