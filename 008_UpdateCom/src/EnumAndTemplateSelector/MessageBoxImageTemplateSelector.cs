/*
 * Picks the icon DataTemplate for an ExMessageBoxImage. It finds the hosting Window above the
 * container and looks up a keyed template there. If the item, container, window or resource is
 * missing, it returns whatever the base selector gave.
 */
using System.Windows;
using System.Windows.Controls;
using WPFAssets.Helpers;

namespace UpdateCom.EnumAndTemplateSelector
{
    public class MessageBoxImageTemplateSelector : DataTemplateSelector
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
            switch ((ExMessageBoxImage)item)
            {
                case ExMessageBoxImage.Hook:
                    templateKey = "Template.Image.Check";
                    break;
                case ExMessageBoxImage.Question:
                    templateKey = "Template.Image.Question";
                    break;
                case ExMessageBoxImage.Warning:
                    templateKey = "Template.Image.Warning";
                    break;
                // None and unknown values fall back to the warning template, so a dialog left at
                // ExMessageBoxImage.None still gets an icon through this selector.
                default:
                    templateKey = "Template.Image.Warning";
                    break;
            }
            try
            {
                // A missing key makes FindResource throw; the exception is swallowed and the base
                // template returned.
                dataTemplate = (DataTemplate)dlg.FindResource(templateKey);
            }
            catch
            {
            }

            return dataTemplate;
        }
    }
}
