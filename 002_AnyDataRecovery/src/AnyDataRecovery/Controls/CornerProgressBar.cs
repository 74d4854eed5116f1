/*
 * Progress bar with an added CornerRadius dependency property, so XAML can set and bind it like
 * any other property.
 */
namespace AnyDataRecovery.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class CornerProgressBar : ProgressBar
    {
        /// <summary>
        /// Defaults to zero on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(CornerProgressBar),
            new PropertyMetadata(default(CornerRadius)));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)this.GetValue(CornerRadiusProperty);
            set => this.SetValue(CornerRadiusProperty, value);
        }
    }
}
