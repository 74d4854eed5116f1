/*
 * Modal purchase prompt: the static ShowDialog builds the window with a BuyType and callback and
 * shows it; Buy closes it and then runs the callback, while the title-bar keyword handler only
 * closes it.
 */
using AnyDataRecovery.Models;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TS.MvvmLight.Common.Controls;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// Interaction logic for BuyNoPriceDialog.xaml
    /// </summary>
    public partial class BuyNoPriceDialog : Window
    {
        BuyType buyType;

        public BuyType BuyType
        {
            get => buyType;
            set => buyType = value;
        }

        Action buyAction;

        public Action BuyAction { get => buyAction; set => buyAction = value; }

        bool isBought;

        /// <summary>
        /// Invoke on the calling thread's dispatcher runs synchronously and ShowDialog blocks until
        /// the window closes, so this returns only after dismissal and any callback.
        /// </summary>
        public static void ShowDialog(BuyType type, Action buyAction) => Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            new BuyNoPriceDialog() { BuyType = type, BuyAction = buyAction }.ShowDialog();
        });

        public BuyNoPriceDialog()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnTitleBarKeyword(object sender, KeywordRoutedEventArgs e)
        {
            this.Close();
        }

        private void OnBuyClick(object sender, RoutedEventArgs e)
        {
            this.isBought = true;
            this.Close();
            // Runs after Close but still inside the click handler; a null callback is skipped.
            buyAction?.Invoke();
        }
    }
}
