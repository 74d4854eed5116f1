using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TS.UI.Controls;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;

namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// The preview's register prompt: the text and three buttons (buy, later, register) that answer Left, Middle and Right.
    /// </summary>
    public class RegPreviewMessageDialog : MessageDialog
    {
        public static MessageBoxResult ShowMessage(string text, string title, string btnLeft, string btnMiddle, string btnRight)
        {
            var dialog = new RegPreviewMessageDialog
            {
                Title = title,
                Content = new BBCodeBlock { BBCode = text, TextWrapping = TextWrapping.Wrap }
            };
            dialog.Buttons = new List<Button>
            {
                dialog.CreateCloseDialogButton(btnLeft, true, false, MessageBoxResult.Left),
                dialog.CreateCloseDialogButton(btnMiddle, false, true, MessageBoxResult.Middle),
                dialog.CreateCloseDialogButton(btnRight, false, false, MessageBoxResult.Right)
            };
            dialog.ShowDialog();
            return dialog.MessageBoxResult;
        }
    }
}
