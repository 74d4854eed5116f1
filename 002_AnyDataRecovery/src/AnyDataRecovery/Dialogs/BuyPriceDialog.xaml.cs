/*
 * Modal purchase prompt with a plan picker. The static ShowDialog sets the starting BuyType and
 * callback. Loaded selects the matching combo-box item, and every selection change copies that
 * item's Tag into the BuyType field. Buy closes the window and then runs the callback; the
 * title-bar keyword handler closes without it.
 */
using AnyDataRecovery.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TS.MvvmLight.Common.Controls;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// Interaction logic for BuyPriceDialog.xaml
    /// </summary>
    public partial class BuyPriceDialog : Window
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

        public static void ShowDialog(BuyType type, Action buyAction) =>Dispatcher.CurrentDispatcher.Invoke(() => 
        {
            new BuyPriceDialog() { BuyType = type, BuyAction = buyAction }.ShowDialog(); 
        });

        public BuyPriceDialog()
        {
            InitializeComponent();

            // Each item must be a ContentControl whose Tag holds a BuyType, because unboxing a
            // null Tag throws.
            this.buyTypeCB.SelectionChanged += (a, b) => 
            {
                this.buyType = (BuyType)( this.buyTypeCB.SelectedItem as ContentControl)?.Tag;
            };
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Setting SelectedIndex fires the handler above, so buyType is re-read from the item's
            // Tag. For example, enterprice1Year selects index 1. Other values keep the selection
            // the markup set.
            if (BuyType == BuyType.standard1Year)
            {
                this.buyTypeCB.SelectedIndex = 0;
            }
            else if (BuyType == BuyType.enterprice1Year) 
            {
                this.buyTypeCB.SelectedIndex = 1;
            }
            else if (BuyType == BuyType.enterprice8User1Year)
            {
                this.buyTypeCB.SelectedIndex = 2;
            }
        }

        private void OnTitleBarKeyword(object sender, KeywordRoutedEventArgs e)
        {
            this.Close();
        }

        private void OnBuyClick(object sender, RoutedEventArgs e)
        {
            this.isBought = true;
            this.Close();
            // A null callback is skipped.
            buyAction?.Invoke();
        }
    }
}
