/*
 * Declares attached dependency properties that any element can carry to supply corner radii, an
 * image source, visibility flags, and text-box content and hint text. Each property is registered
 * once in a static field. Its paired static Get and Set methods only forward to GetValue and
 * SetValue on the target object, so all storage lives in the WPF property system. Every
 * registration uses Inherits and AffectsRender, so a value set on a container flows down to its
 * descendants, and a change triggers a redraw.
 */
using System.Windows;
using System.Windows.Media;

namespace IxdeNia.Attibutes
{
    /// <summary>
    /// Holds no instance state. The owner type passed to each RegisterAttached call ties the
    /// property to this class, so XAML refers to them with this class name as the prefix.
    /// </summary>
    public class CommonAttribute
    {
        /// <summary>
        /// 圆角
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(new CornerRadius(),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The attribute limits where designers offer the property to FrameworkElement-derived
        /// types, but the accessor accepts any DependencyObject. The XAML parser finds each pair by
        /// the Get and Set prefixes plus the registered name, so the method names and the string
        /// passed to RegisterAttached must stay identical.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            // The cast unboxes whatever the property system resolves. A local value wins over a
            // style setter, which wins over a value inherited from an ancestor. With none of these
            // set, the all-zero default CornerRadius comes back.
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            // Stores a local value, which outranks styles and inherited values. Because of
            // Inherits, setting it on a Grid makes every child without its own value report the
            // same radius. A null obj throws NullReferenceException before the property system is
            // reached.
            obj.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// 帮助类图片，源
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.RegisterAttached("Source", typeof(ImageSource), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static ImageSource GetSource(DependencyObject obj)
        {
            // Returns null when neither this element nor any ancestor has a source set, so readers
            // must cope with having no image.
            return (ImageSource)obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(SourceProperty, value);
        }

        /// <summary>
        /// 帮助类 显示，隐藏
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
           DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(CommonAttribute),
               new FrameworkPropertyMetadata(Visibility.Visible,
                   FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Visibility GetVisibility(DependencyObject obj)
        {
            // No property-changed callback is registered. Nothing in this class copies this value
            // to the element's own Visibility or to VisibilityBool, and the default is Visible.
            return (Visibility)obj.GetValue(VisibilityProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(VisibilityProperty, value);
        }

        /// <summary>
        /// 界面的textbox帮助类 圆角
        /// </summary>
        public static readonly DependencyProperty TextboBoxCornerRadiusProperty =
            DependencyProperty.RegisterAttached("TextboBoxCornerRadius", typeof(CornerRadius), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(new CornerRadius(),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetTextboBoxCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(TextboBoxCornerRadiusProperty);
        }

        public static void SetTextboBoxCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(TextboBoxCornerRadiusProperty, value);
        }

        /// <summary>
        /// 界面的textbox帮助类内容
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.RegisterAttached("TextContent", typeof(string), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetTextContent(DependencyObject obj)
        {
            // Null is the default, and casting a null result to string is valid, so callers get
            // null rather than an exception.
            return (string)obj.GetValue(TextContentProperty);
        }

        public static void SetTextContent(DependencyObject obj, string value)
        {
            obj.SetValue(TextContentProperty, value);
        }

        /// <summary>
        /// 界面的textbox帮助类hint
        /// </summary>
        public static readonly DependencyProperty TextContentHintProperty =
            DependencyProperty.RegisterAttached("TextContentHint", typeof(string), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetTextContentHint(DependencyObject obj)
        {
            // Because of Inherits, a hint set on a container is read by every descendant that
            // lacks its own value. For example, a hint set on a StackPanel holding three text
            // boxes gives all three the same hint.
            return (string)obj.GetValue(TextContentHintProperty);
        }

        public static void SetTextContentHint(DependencyObject obj, string value)
        {
            obj.SetValue(TextContentHintProperty, value);
        }

        /// <summary>
        /// 帮助类 显示，隐藏
        /// </summary>
        public static readonly DependencyProperty VisibilityBoolProperty =
            DependencyProperty.RegisterAttached("VisibilityBool", typeof(bool), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetVisibilityBool(DependencyObject obj)
        {
            // Unboxes to false when nothing is set on the element or along its ancestry.
            return (bool)obj.GetValue(VisibilityBoolProperty);
        }

        public static void SetVisibilityBool(DependencyObject obj, bool value)
        {
            obj.SetValue(VisibilityBoolProperty, value);
        }

        /// <summary>
        /// 按钮 圆角
        /// </summary>
        public static readonly DependencyProperty BtnCornerRadiusProperty =
            DependencyProperty.RegisterAttached("BtnCornerRadius", typeof(CornerRadius), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(new CornerRadius(),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetBtnCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(BtnCornerRadiusProperty);
        }

        /// <summary>
        /// This radius is stored apart from CornerRadius and TextboBoxCornerRadius, so setting one
        /// of them leaves this value at its own local, inherited or all-zero default.
        /// </summary>
        public static void SetBtnCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(BtnCornerRadiusProperty, value);
        }

        /// <summary>
        /// 选择项 下面的collection 圆角
        /// </summary>
        public static readonly DependencyProperty CornerComboRadiusProperty =
            DependencyProperty.RegisterAttached("CornerComboRadius", typeof(CornerRadius), typeof(CommonAttribute),
                new FrameworkPropertyMetadata(new CornerRadius(),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerComboRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerComboRadiusProperty);
        }

        /// <summary>
        /// Like every other Set here, this only writes the value. No validation or coercion is
        /// registered, so any CornerRadius, including zero, is stored as given.
        /// </summary>
        public static void SetCornerComboRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerComboRadiusProperty, value);
        }
    }
}
