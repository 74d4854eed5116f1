/*
 * Picks the button-row DataTemplate for an ExMessageBoxButton. It walks up from the container to
 * its Window and looks up a keyed template in that window's resources. If the item, container,
 * window or resource is missing, it returns whatever the base selector gave.
 */
using System.Windows;
using System.Windows.Controls;
using WPFAssets.Helpers;

namespace UpdateCom.EnumAndTemplateSelector
{
    public class MessageBoxButtonTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = base.SelectTemplate(item, container);
            if (item == null || container == null)
            {
                return dataTemplate;
            }

            Window dlg = VisualTreeHelperEx.GetParentObject<Window>(container);
            if (dlg == null)
            {
                return dataTemplate;
            }

            string templateKey = null;
            switch ((ExMessageBoxButton)item)
            {
                case ExMessageBoxButton.Left:
                    templateKey = "Template.Button.Left";
                    break;
                case ExMessageBoxButton.Right:
                    templateKey = "Template.Button.Right";
                    break;
                case ExMessageBoxButton.Both:
                    templateKey = "Template.Button.Both";
                    break;
                // None and unknown values fall back to the single left-button layout, matching
                // MessageDialog's default.
                default:
                    templateKey = "Template.Button.Left";
                    break;
            }
            try
            {
                // FindResource searches the window and then application resources, and throws if
                // the key is absent; the empty catch keeps the base template.
                dataTemplate = (DataTemplate)dlg.FindResource(templateKey);
            }
            catch
            {
            }

            return dataTemplate;
        }
    }
}
