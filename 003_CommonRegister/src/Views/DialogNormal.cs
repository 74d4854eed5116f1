/*
 * Dialog window that takes its look from the CommonRg_MsgBoxStyle2 resource, mirrors its layout
 * for right-to-left languages when loaded, and re-clips the gdClip grid to the rounded corners on
 * every size change.
 */
using System.Windows;
using System.Windows.Controls;
using CommonRegister.HelpersInternal;
using CommonRegister.Helpers;

namespace CommonRegister.Views
{
    public class DialogNormal : DialogBase
    {
        public DialogNormal()
        {
            // FindResource throws if the key cannot be resolved, so construction fails unless that
            // style is reachable.
            Style = (Style)FindResource("CommonRg_MsgBoxStyle2");
            SizeChanged += DialogNormal_SizeChanged;
            Loaded += DialogNormal_Loaded;
        }





        private void DialogNormal_Loaded(object sender, RoutedEventArgs e)
        {
            if (ResourceDictionaryHelper.IsArabel)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                FlowDirection = FlowDirection.LeftToRight;
            }
        }

        private void DialogNormal_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Grid grdClip = HelpersInternal.ViewHelper.GetChildElement<Grid>(this, "gdClip");
            ClipCornerRadius(grdClip);
        }
    }
}
