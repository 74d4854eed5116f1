/*
 * Shows a modal message box and returns which button closed it. Each static Show overload builds a
 * new dialog and fills its plain properties: text, optional caption, icon kind, button layout and
 * button labels. Some overloads also attach an owner window. The overload then blocks in
 * ShowDialog. The Click handlers store Result and close the window, and the overload reads Result
 * once ShowDialog returns. Image and Button hold the enum kinds that the two message-box template
 * selectors map to keyed templates.
 */
using System.Windows;
using System.Windows.Controls;
using UpdateCom.EnumAndTemplateSelector;
using UpdateShared.Model;
using UpdateCom.Helpers;

namespace UpdateCom.Controls
{
    public partial class MessageDialog
    {
        /// <summary>
        /// The defaults give one left button labelled "OK", no icon kind and a Result of None. A
        /// dialog closed without pressing Left or Right, for example from the window frame,
        /// therefore reports None. The defaults are assigned before InitializeComponent.
        /// SetFontFamilyForWindow then applies any font given to UpdaterHelper.SetFontFamily.
        /// Calling UpdaterHelper here also runs its static constructor, which reads TSConfig.json.
        /// </summary>
        internal MessageDialog()
        {
            this.Message = null;
            this.Image = ExMessageBoxImage.None;
            this.Button = ExMessageBoxButton.Left;
            this.LeftContent = "OK";
            this.RightContent = null;
            this.Result = ExMessageBoxResult.None;
            this.InitializeComponent();
            UpdaterHelper.SetFontFamilyForWindow(this);
        }

        public ExMessageBoxImage Image { get; set; }

        public ExMessageBoxButton Button { get; set; }

        public ExMessageBoxResult Result { get; set; }

        public string Message { get; set; }

        public string LeftContent { get; set; }

        public string RightContent { get; set; }

        /// <summary>
        /// Quit reports None, the same value as closing the window any other way, so callers cannot
        /// tell the two apart.
        /// </summary>
        private void ButtonQuit_Click(object sender, RoutedEventArgs e)
        {
            this.Result = ExMessageBoxResult.None;
            this.Close();
        }

        /// <summary>
        /// Left and Right record which configured button was pressed before closing; that value is
        /// what every Show overload returns.
        /// </summary>
        private void ButtonLeft_Click(object sender, RoutedEventArgs e)
        {
            this.Result = ExMessageBoxResult.Left;
            this.Close();
        }

        private void ButtonRight_Click(object sender, RoutedEventArgs e)
        {
            this.Result = ExMessageBoxResult.Right;
            this.Close();
        }

        #region Show(...)

        //Show(string text)
        public static ExMessageBoxResult Show(string text)
        {
            // With no owner, the dialog keeps the default startup location and the title set in
            // XAML. ShowDialog blocks until a handler or the frame closes the window, and Result
            // stays readable on the closed instance.
            MessageDialog dlg = new MessageDialog
            {
                Message = text
            };
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(Window owner, string text)
        public static ExMessageBoxResult Show(Window owner, string text)
        {
            MessageDialog dlg = new MessageDialog
            {
                Message = text,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(string caption, string text)
        public static ExMessageBoxResult Show(string caption, string text)
        {
            MessageDialog dlg = new MessageDialog();
            // An empty or null caption keeps the XAML title instead of blanking it; every overload
            // that takes a caption does the same check.
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(Window owner, string caption, string text)
        public static ExMessageBoxResult Show(Window owner, string caption, string text)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(string caption, string text, ExMessageBoxButton button, string leftContent, string rightContent)
        public static ExMessageBoxResult Show(string caption, string text, ExMessageBoxButton button, string leftContent, string rightContent)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            // leftContent and rightContent replace the "OK" default exactly as passed, including
            // null. Which buttons appear follows button, e.g. Both for a two-choice prompt.
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(Window owner, string caption, string text, ExMessageBoxButton button, string leftContent, string rightContent)
        public static ExMessageBoxResult Show(Window owner, string caption, string text, ExMessageBoxButton button, string leftContent, string rightContent)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent)
        public static ExMessageBoxResult Show(string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Image = image;
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            dlg.ShowDialog();
            return dlg.Result;
        }

        //Show(string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent, out MessageDialog msgdlg)
        public static ExMessageBoxResult Show(string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent, out MessageDialog msgdlg)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Image = image;
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            // An out parameter writes straight into the caller's variable. Assigning it before
            // ShowDialog therefore lets code that runs during the modal loop and reads that
            // variable (for example a field) reach the open dialog. Clearing it afterwards leaves
            // no reference to the closed window.
            msgdlg = dlg;
            dlg.ShowDialog();
            msgdlg = null;
            return dlg.Result;
        }

        //Show(Window owner, string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent)
        public static ExMessageBoxResult Show(Window owner, string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Image = image;
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            // A null owner makes the dialog Topmost so it stays above other windows; otherwise it
            // is owned and centred.
            if (owner == null)
            {
                dlg.Topmost = true;
            }
            else
            {
                dlg.Owner = owner;
            }
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            return dlg.Result;
        }
                
        //Show(Window owner, string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent, out MessageDialog msgdlg)
        public static ExMessageBoxResult Show(Window owner, string caption, string text, ExMessageBoxImage image, ExMessageBoxButton button, string leftContent, string rightContent, out MessageDialog msgdlg)
        {
            MessageDialog dlg = new MessageDialog();
            if (!string.IsNullOrEmpty(caption))
            {
                dlg.Title = caption;
            }
            dlg.Message = text;
            dlg.Image = image;
            dlg.Button = button;
            dlg.LeftContent = leftContent;
            dlg.RightContent = rightContent;
            // Unlike the previous overload, owner is assigned even when null, and there is no
            // Topmost fallback.
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            msgdlg = dlg;
            dlg.ShowDialog();
            msgdlg = null;
            return dlg.Result;
        }

        #endregion
    }
}
