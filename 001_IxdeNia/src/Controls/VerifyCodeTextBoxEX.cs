/*
 * Adds a bindable command, CodeCmd, and a flag, IsEnabledLink, to TextBox. The class itself
 * neither executes the command nor reads the flag, so bindings and templates are what act on both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxdeNia.Controls
{
    public class VerifyCodeTextBoxEX : TextBox
    {
        public ICommand CodeCmd
        {
            get { return (ICommand)this.GetValue(CodeCmdProperty); }
            set { this.SetValue(CodeCmdProperty, value); }
        }
        public static readonly DependencyProperty CodeCmdProperty =
        DependencyProperty.Register("CodeCmd", typeof(ICommand), typeof(VerifyCodeTextBoxEX), new PropertyMetadata(null));

        public bool IsEnabledLink
        {
            get { return (bool)this.GetValue(IsEnabledLinkProperty); }
            set { this.SetValue(IsEnabledLinkProperty, value); }
        }
        /// <summary>
        /// Defaults to true, so it reads true until a binding or setter changes it.
        /// </summary>
        public static readonly DependencyProperty IsEnabledLinkProperty =
        DependencyProperty.Register("IsEnabledLink", typeof(bool), typeof(VerifyCodeTextBoxEX), new PropertyMetadata(true));
    }
}
