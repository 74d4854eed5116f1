/*
 * Shows a modal message dialog that has a single OK button and returns its result. Each static
 * show method fills the dialog with wrapped BBCode text. It switches to right-to-left layout for
 * the ar-AE UI culture and stores the button text. Then it picks an icon, styles the OK button and
 * hands a one-button sequence to Buttons before ShowDialog. The order matters because Okbutton is
 * created lazily with whatever _btnOk holds when it is first read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TS.UI.Controls;
using TS.UI;
using System.Collections;
using MessageBoxButton = TS.UI.Controls.MessageBoxButton;
using MessageBoxResult = TS.UI.Controls.MessageBoxResult;

namespace AnyDataRecovery.Controls
{
    public class OkMessageDialogExtend:MessageDialog
    {
        /// <summary>
        /// The button argument is ignored, so the sequence always yields exactly the owner's OK
        /// button. As an iterator, it reads Okbutton only when enumerated.
        /// </summary>
        protected static System.Collections.Generic.IEnumerable<System.Windows.Controls.Button> GetButtons(OkMessageDialogExtend owner, TS.UI.Controls.MessageBoxButton button)
        {
            yield return owner.Okbutton;
        }

        private Button okButton;
        public Button Okbutton
        {
            get
            {
                // The button is built once, with the current _btnOk text and an Ok result. Later
                // calls to SetButtonContent do not change an existing button.
                if (okButton == null)
                {
                    okButton = CreateCloseDialogButton(_btnOk, true, false, TS.UI.Controls.MessageBoxResult.Ok);
                }
                return okButton;
            }
        }

        /// <summary>
        /// None maps to the OK icon, and Question maps to its own icon. Hand, Exclamation and
        /// Asterisk share the information icon. Any other value leaves ImageData as an Image with
        /// no source. FindResource throws if the key is missing.
        /// </summary>
        protected override void SetIcon(MessageBoxImage image)
        {
            ImageData = new Image();
            switch (image)
            {
                case MessageBoxImage.None:               
                        ImageData.Source = (BitmapImage)System.Windows.Application.Current.FindResource("icon_Ok2");
                    break;
                case MessageBoxImage.Hand:
                        ImageData.Source = (BitmapImage)System.Windows.Application.Current.FindResource("icon_Information2");                    
                    break;
                case MessageBoxImage.Question:
                        ImageData.Source = (BitmapImage)System.Windows.Application.Current.FindResource("icon_QuestionExtend");                    
                    break;
                case MessageBoxImage.Exclamation:
                        ImageData.Source = (BitmapImage)System.Windows.Application.Current.FindResource("icon_Information2");                    
                    break;
                case MessageBoxImage.Asterisk:
                        ImageData.Source = (BitmapImage)System.Windows.Application.Current.FindResource("icon_Information2");                    
                    break;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }


        protected override void SetButtonStyle(MessageBoxButton button)
        {
            // Only Ok gets a style. If the resource is absent, TryFindResource and the as cast
            // yield null and the button falls back to its default style. Reading Okbutton here
            // creates the button, so SetButtonContent must already have run.
            if (button == MessageBoxButton.Ok)
            {
                Okbutton.Style = System.Windows.Application.Current.TryFindResource("messageDialog_okButtonStyle") as Style;                
            }
        }


        /// <summary>
        /// Stays empty if no text is set before Okbutton is first read.
        /// </summary>
        private string _btnOk = string.Empty;

        protected  void SetButtonContent(string btnOk)
        {
            _btnOk = btnOk;
        }
        //ok message dialog
        public static MessageBoxResult ShowMessage(string text, string title, string btnOk)
        {
            OkMessageDialogExtend dialog = new OkMessageDialogExtend
            {
                Title = title,
                Content = new BBCodeBlock
                {
                    BBCode = text,
                    TextWrapping = TextWrapping.Wrap
                }
            };
            // Only the exact culture name ar-AE matches, so other Arabic cultures keep
            // left-to-right layout.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }
            // Must come before SetButtonStyle, which creates the button and fixes its text.
            dialog.SetButtonContent(btnOk);
            // set icon
            dialog.SetIcon(MessageBoxImage.None);

            // set button style and display button
            dialog.SetButtonStyle(MessageBoxButton.Ok);
            dialog.Buttons = GetButtons(dialog, MessageBoxButton.Ok);

            // show message dialog
            dialog.ShowDialog();
            if (dialog != null)
            {
                // ShowDialog blocks until the dialog closes, so this reads the final result.
                MessageBoxResult result = dialog.MessageBoxResult;
                dialog = null;
                return result;
            }
            return MessageBoxResult.Ok;
        }

        //ok message dialog
        public static MessageBoxResult FailedShowMessage(string text, string title, string btnOk,out OkMessageDialogExtend dialog)
        {
            // The out parameter is set to null after the result is read, so the caller always
            // receives null.
            dialog = new OkMessageDialogExtend
            {
                Title = title,
                Content = new BBCodeBlock
                {
                    BBCode = text,
                    TextWrapping = TextWrapping.Wrap
                }
            };
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }
            dialog.SetButtonContent(btnOk);
            // set icon
            dialog.SetIcon(MessageBoxImage.Asterisk);

            // set button style and display button
            dialog.SetButtonStyle(MessageBoxButton.Ok);
            dialog.Buttons = GetButtons(dialog, MessageBoxButton.Ok);

            // show message dialog
            dialog.ShowDialog();
            if (dialog != null)
            {
                MessageBoxResult result = dialog.MessageBoxResult;
                dialog = null;
                return result;
            }
            return MessageBoxResult.Ok;
        }

        //ok message dialog
        public static MessageBoxResult FailedShowMessage(string text, string title, string btnOk)
        {
            // Same steps as the overload above, without the out parameter: the information icon
            // and a single OK button.
            OkMessageDialogExtend dialog = new OkMessageDialogExtend
            {
                Title = title,
                Content = new BBCodeBlock
                {
                    BBCode = text,
                    TextWrapping = TextWrapping.Wrap
                }
            };
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE")
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }
            dialog.SetButtonContent(btnOk);
            // set icon
            dialog.SetIcon(MessageBoxImage.Asterisk);

            // set button style and display button
            dialog.SetButtonStyle(MessageBoxButton.Ok);
            dialog.Buttons = GetButtons(dialog, MessageBoxButton.Ok);

            // show message dialog
            dialog.ShowDialog();
            if (dialog != null)
            {
                MessageBoxResult result = dialog.MessageBoxResult;
                dialog = null;
                return result;
            }
            return MessageBoxResult.Ok;
        }
    }
}
