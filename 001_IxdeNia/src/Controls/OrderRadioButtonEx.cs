/*
 * Extends RadioButton with dependency properties: corner radius, a title, new and old price, a
 * price label, a monthly price, license text, a template flag and two visibility switches. The
 * class only holds these values and registers no change callbacks, so bindings, styles and
 * templates are what read and set them.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxdeNia.Controls
{
    public class OrderRadioButtonEx : RadioButton
    {
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
            set { this.SetValue(CornerRadiusProperty, value); }
        }
        /// <summary>
        /// With no metadata callback, changing CornerRadius only updates whatever binds to it; the
        /// default is a zero radius on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(OrderRadioButtonEx), new PropertyMetadata(default(CornerRadius)));

        public Visibility VisibilityTitle
        {
            get { return (Visibility)this.GetValue(VisibilityTitleProperty); }
            set { this.SetValue(VisibilityTitleProperty, value); }
        }
        /// <summary>
        /// Defaults to Collapsed, so anything bound to it takes no layout space until it is set to
        /// Visible.
        /// </summary>
        public static readonly DependencyProperty VisibilityTitleProperty =
        DependencyProperty.Register("VisibilityTitle", typeof(Visibility), typeof(OrderRadioButtonEx), new PropertyMetadata(Visibility.Collapsed));

        public string ComboTitle
        {
            // Each string getter calls ToString on the stored value, so reading the property after
            // null has been stored throws NullReferenceException; the defaults are placeholders
            // such as "-" or "--".
            get { return this.GetValue(ComboTitleProperty).ToString(); }
            set { this.SetValue(ComboTitleProperty, value); }
        }
        public static readonly DependencyProperty ComboTitleProperty =
        DependencyProperty.Register("ComboTitle", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("-"));


        public string NewPrice
        {
            get { return this.GetValue(NewPriceProperty).ToString(); }
            set { this.SetValue(NewPriceProperty, value); }
        }
        public static readonly DependencyProperty NewPriceProperty =
        DependencyProperty.Register("NewPrice", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("--"));


        public string PriceLabel
        {
            get { return this.GetValue(PriceLabelProperty).ToString(); }
            set { this.SetValue(PriceLabelProperty, value); }
        }
        /// <summary>
        /// The default label is 元 rather than a dash placeholder.
        /// </summary>
        public static readonly DependencyProperty PriceLabelProperty =
        DependencyProperty.Register("PriceLabel", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("元"));

        public string OldPrice
        {
            get { return this.GetValue(OldPriceProperty).ToString(); }
            set { this.SetValue(OldPriceProperty, value); }
        }
        public static readonly DependencyProperty OldPriceProperty =
        DependencyProperty.Register("OldPrice", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("--"));

        public Visibility VisibilityMonthly
        {
            get { return (Visibility)this.GetValue(VisibilityMonthlyProperty); }
            set { this.SetValue(VisibilityMonthlyProperty, value); }
        }
        /// <summary>
        /// Defaults to Hidden, unlike VisibilityTitle, so anything bound to it keeps its layout
        /// space while invisible.
        /// </summary>
        public static readonly DependencyProperty VisibilityMonthlyProperty =
        DependencyProperty.Register("VisibilityMonthly", typeof(Visibility), typeof(OrderRadioButtonEx), new PropertyMetadata(Visibility.Hidden));

        public string MonthlyPrice
        {
            get { return this.GetValue(MonthlyPriceProperty).ToString(); }
            set { this.SetValue(MonthlyPriceProperty, value); }
        }
        public static readonly DependencyProperty MonthlyPriceProperty =
        DependencyProperty.Register("MonthlyPrice", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("--"));

        public string LicenseText
        {
            get { return this.GetValue(LicenseTextProperty).ToString(); }
            set { this.SetValue(LicenseTextProperty, value); }
        }

        /// <summary>
        /// The default text keeps dashes where the counts would go, like the dash placeholders of
        /// the price properties.
        /// </summary>
        public static readonly DependencyProperty LicenseTextProperty =
        DependencyProperty.Register("LicenseText", typeof(string), typeof(OrderRadioButtonEx), new PropertyMetadata("-台电脑，-台设备，-月有效"));


        public bool TemplateChoose
        {
            get { return (bool)this.GetValue(TemplateChooseProperty); }
            set { this.SetValue(TemplateChooseProperty, value); }
        }
        /// <summary>
        /// A plain flag that defaults to false; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty TemplateChooseProperty =
        DependencyProperty.Register("TemplateChoose", typeof(bool), typeof(OrderRadioButtonEx), new PropertyMetadata(false));

    }
}
