/*
 * Opens the purchase-related modal windows (purchase and price view, message page, combo payment
 * view, order detail view) and returns the assembly version and a computer-information string.
 * Each dialog method builds a view and gives it a new view model as DataContext. It hides the view
 * from the taskbar, centres it on an owner window, applies corner radii from
 * TSResourceResetHelper, and then blocks in ShowDialog. Logging goes through AidedBase.LogProt
 * with a null-conditional call, so nothing is logged when it is unset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using IxdeNia.Attibutes;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;
using IxdeNia.ViewModels;
using IxdeNia.ViewModels.LinkText;
using IxdeNia.Views;
using IxdeNia.Views.LinkText;

namespace IxdeNia.Helpers
{
    /// <summary>
    /// IxdeNia中文版购买入口调用
    /// </summary>
    public class RalvoTraPurchaseBaseHelper
    {
        /// <summary>
        /// 显示购买窗口
        /// </summary>
        public static void ShowPurchaseDialog()
        {
            // Any exception from server setup, the analytics call or building the window is logged
            // and swallowed, so the caller just sees no dialog.
            try
            {
                AidedBase.LogProt?.Info("======ShowPurchaseDialog Start=====");

                // These two calls run before the window is constructed, so they take effect even
                // if building the view later throws.
                BuyShowCountServer.InitServer(AidedBase.ProductMinPid);
                GAHelpers.GAOpenBuyDialog();

                // The owner is the application's main window; CenterOwner positions the dialog on
                // it, and ShowInTaskbar false leaves only the main window in the taskbar.
                var priceAndOrderCreationView = new PriceAndOrderCreationView()
                {
                    DataContext = new PriceAndOrderCreationViewModel(),
                    ShowInTaskbar = false,
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                // Only this dialog also gets textbox and button radii; the other dialogs set just
                // the window radius.
                CommonAttribute.SetCornerRadius(priceAndOrderCreationView, TSResourceResetHelper.WinCornerRadius);
                CommonAttribute.SetTextboBoxCornerRadius(priceAndOrderCreationView, TSResourceResetHelper.TextboBoxCornerRadius);
                CommonAttribute.SetBtnCornerRadius(priceAndOrderCreationView, TSResourceResetHelper.ButtonCornerRadius);

                // ShowDialog blocks until the window closes, and its result is ignored.
                priceAndOrderCreationView.ShowDialog();
            }
            catch(Exception ex)
            {
                AidedBase.LogProt?.Error("ShowPurchaseDialog：", ex);
            }
        }

        /// <summary>
        /// 打开网页窗口
        /// </summary>
        /// <param name="window">发起窗口</param>
        /// <param name="select">类型</param>
        internal static bool ShowMassageDialog(Window window, string select = "UserDealPrivacyPolicy")
        {
            // There is no try/catch here, so failures propagate to the caller, and the owner is
            // the passed window rather than the main window.
            AidedBase.LogProt?.Info($"ShowMassageDialog Start {select}");
            var msgView = new WinMessageForm()
            {
                DataContext = new WinMessageFormModel(select),
                ShowInTaskbar = false,
                Owner = window,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            CommonAttribute.SetCornerRadius(msgView, TSResourceResetHelper.WinCornerRadius);
            // ShowDialog returns a nullable bool; comparing with true maps both false and null to
            // false.
            return msgView.ShowDialog() == true;
        }

        /// <summary>
        /// 显示公用付款窗口
        /// </summary>
        internal static void ShowProductComboPayDialog(ShoppingCart cartmsg, List<PaymentMethod> payment)
        {
            try
            {
                AidedBase.LogProt?.Info("ShowProductComboPayDialog Start");

                var buyProductComboPayView = new BuyProductComboPayView();
                // The view model receives the view instance itself as well as the cart and payment
                // list.
                buyProductComboPayView.DataContext = new BuyProductComboPayViewModel(cartmsg, payment, buyProductComboPayView);
                buyProductComboPayView.ShowInTaskbar = false;
                buyProductComboPayView.Owner = Application.Current.MainWindow;
                buyProductComboPayView.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                CommonAttribute.SetCornerRadius(buyProductComboPayView, TSResourceResetHelper.WinCornerRadius);
                buyProductComboPayView.ShowDialog();
            }
            catch(Exception ex)
            {
                AidedBase.LogProt?.Error("ShowProductComboPayDialog：", ex);
            }
        }

        /// <summary>
        /// 显示订单详情窗口
        /// </summary>
        /// <param name="order">订单</param>
        internal static void ShowPayOrderInformationDialog(OrderInformation order)
        {
            try
            {
                AidedBase.LogProt?.Info("ShowPayOrderInformationDialog Start");
                // The given order is handed to the view model unchanged.
                var orderDetailView = new ActivationAndOrderDetailView()
                {
                    DataContext = new ActivationAndOrderDetailViewModel(order),
                    ShowInTaskbar = false,
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                CommonAttribute.SetCornerRadius(orderDetailView, TSResourceResetHelper.WinCornerRadius);
                orderDetailView.ShowDialog();
            }
            catch(Exception ex)
            {
                AidedBase.LogProt?.Error("ShowPayOrderInformationDialog：", ex);
            }
        }

        /// <summary>
        /// 获取IxdeNia的版本号
        /// </summary>
        public static string GetIxdeNiaVersion()
        {
            try
            {
                // Reads the executing assembly's version metadata, formatted as
                // Major.Minor.Build.Revision, for example 1.2.3.4.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch(Exception ex)
            {
                AidedBase.LogProt?.Error("GetIxdeNiaVersion：", ex);
                // A fixed fallback string is returned when reading the version throws.
                return "2.0.0.7";
            }
        }

        /// <summary>
        /// 电脑信息
        /// </summary>
        public static string GetComputerInformation()
        {
            AidedBase.LogProt?.Info("GetComputerInformation Data");
            // There is no catch here, so an exception from ComputerInformation, or a null result
            // reaching Trim, goes to the caller.
            return AidedBase.ComputerInformation().Trim();
        }
    }
}
