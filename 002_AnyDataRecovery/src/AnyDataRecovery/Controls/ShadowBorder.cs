/*
 * Content control that carries four styling dependency properties: whether to show a shadow, the
 * corner radius, and the shadow's opacity and color. The class only stores these values and does
 * not apply them itself. Each property has a CLR wrapper so XAML setters, styles and bindings can
 * target it.
 */
namespace AnyDataRecovery.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ShadowBorder : ContentControl
    {
        /// <summary>
        /// Parsed once when the type loads, as #AARRGGBB: black with alpha 0xDB of 0xFF. It also
        /// serves as the ShadowColor default.
        /// </summary>
        public static readonly Color DefaultColor = (Color)ColorConverter.ConvertFromString("#DB000000");

        /// <summary>
        /// Shadow is on by default; set false to turn it off per instance.
        /// </summary>
        public static readonly DependencyProperty ShowShadowProperty =
            DependencyProperty.Register("ShowShadow", typeof(bool), typeof(ShadowBorder), new PropertyMetadata(true));

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(ShadowBorder),
            new PropertyMetadata(default(CornerRadius)));

        /// <summary>
        /// The default 0.1 is a fraction on the usual 0 to 1 opacity scale. No range check is
        /// applied here, so out-of-range values are stored as given.
        /// </summary>
        public static readonly DependencyProperty ShadowOpacityProperty = DependencyProperty.Register(
            "ShadowOpacity",
            typeof(double),
            typeof(ShadowBorder),
            new PropertyMetadata(0.1));

        public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register(
            "ShadowColor",
            typeof(Color),
            typeof(ShadowBorder),
            new PropertyMetadata(DefaultColor));

        public bool ShowShadow
        {
            get => (bool)this.GetValue(ShowShadowProperty);
            set => this.SetValue(ShowShadowProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)this.GetValue(CornerRadiusProperty);
            set => this.SetValue(CornerRadiusProperty, value);
        }

        public double ShadowOpacity
        {
            get => (double)this.GetValue(ShadowOpacityProperty);
            set => this.SetValue(ShadowOpacityProperty, value);
        }

        public Color ShadowColor
        {
            get => (Color)this.GetValue(ShadowColorProperty);
            set => this.SetValue(ShadowColorProperty, value);
        }
    }
}
