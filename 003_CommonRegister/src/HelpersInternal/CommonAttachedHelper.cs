/*
 * Declares WPF attached dependency properties that styles and control templates can set on any
 * element and read back, each made of a static registered field plus a Get/Set pair that wraps
 * DependencyObject.GetValue and SetValue. The class keeps no values of its own; each value lives
 * in the property store of the element passed to the accessor. Every registration uses
 * AffectsRender and Inherits, so a value set on an ancestor reaches descendants that have no value
 * of their own, and a change asks for a redraw. The static fields are set up before any accessor
 * can use them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// Has only static members, so it serves as the owner type of the registrations and as the
    /// prefix, as in CommonAttachedHelper.CornerRadius, by which markup names each property.
    /// </summary>
    internal class CommonAttachedHelper
    {
        /// <summary>
        /// 圆角
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius(DependencyObject obj) { return (CornerRadius)obj.GetValue(CornerRadiusProperty); }
        /// <summary>
        /// Markup finds an attached property through a static Set method and a field named after
        /// the registered name, so the method name, the field name without Property and the string
        /// given to RegisterAttached must stay identical.
        /// </summary>
        public static void SetCornerRadius(DependencyObject obj, CornerRadius value) { obj.SetValue(CornerRadiusProperty, value); }
        /// <summary>
        /// Defaults to new CornerRadius(), all four corners 0. With Inherits, setting 4 on a panel
        /// makes GetCornerRadius return 4 for every child that has no own value, while a child's
        /// own value wins for it and its descendants.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(new CornerRadius(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 圆角2
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static CornerRadius GetCornerRadius2(DependencyObject obj) { return (CornerRadius)obj.GetValue(CornerRadius2Property); }
        /// <summary>
        /// Each read unboxes a copy of the struct, so editing the returned CornerRadius never
        /// changes the stored one; call this setter to change it.
        /// </summary>
        public static void SetCornerRadius2(DependencyObject obj, CornerRadius value) { obj.SetValue(CornerRadius2Property, value); }
        /// <summary>
        /// Separate from CornerRadius but with the same type and default, so one element can carry
        /// two independent corner values and setting one never changes the other.
        /// </summary>
        public static readonly DependencyProperty CornerRadius2Property = DependencyProperty.RegisterAttached("CornerRadius2", typeof(CornerRadius), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(new CornerRadius(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 按下后显示CheckIcon的画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetPressCheckBrush(DependencyObject obj) { return (Brush)obj.GetValue(PressCheckBrushProperty); }
        /// <summary>
        /// Passing null stores null as the element's own value, which blocks the inherited value
        /// from ancestors; ClearValue removes the own value and lets the inherited one show again.
        /// </summary>
        public static void SetPressCheckBrush(DependencyObject obj, Brush value) { obj.SetValue(PressCheckBrushProperty, value); }
        /// <summary>
        /// Brush properties default to null, and a Background or Foreground bound to an unset one
        /// gets null, which WPF draws as no fill.
        /// </summary>
        public static readonly DependencyProperty PressCheckBrushProperty = DependencyProperty.RegisterAttached("PressCheckBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 禁用画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetDisableBrush(DependencyObject obj) { return (Brush)obj.GetValue(DisableBrushProperty); }
        /// <summary>
        /// Inheritance hands the same brush instance to every descendant that reads it, so changing
        /// a Color on an unfrozen brush changes all of them at once, and changing a frozen one
        /// throws.
        /// </summary>
        public static void SetDisableBrush(DependencyObject obj, Brush value) { obj.SetValue(DisableBrushProperty, value); }
        /// <summary>
        /// Default null; an element reads its own value first, then the nearest ancestor's, then
        /// this null.
        /// </summary>
        public static readonly DependencyProperty DisableBrushProperty = DependencyProperty.RegisterAttached("DisableBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 鼠标划过画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForeOverBrush(DependencyObject obj) { return (Brush)obj.GetValue(ForeOverBrushProperty); }
        /// <summary>
        /// AffectsRender only invalidates rendering of the element holding the value; size changes
        /// come from whatever property a template binds this value into.
        /// </summary>
        public static void SetForeOverBrush(DependencyObject obj, Brush value) { obj.SetValue(ForeOverBrushProperty, value); }
        /// <summary>
        /// Registered under its own name; adding a property with a name already registered on this
        /// owner throws when the class is initialized.
        /// </summary>
        public static readonly DependencyProperty ForeOverBrushProperty = DependencyProperty.RegisterAttached("ForeOverBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 鼠标按下选中时候的画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForePressCheckBrush(DependencyObject obj) { return (Brush)obj.GetValue(ForePressCheckBrushProperty); }
        /// <summary>
        /// Typed as Brush, so markup and code can only store a Brush or null here.
        /// </summary>
        public static void SetForePressCheckBrush(DependencyObject obj, Brush value) { obj.SetValue(ForePressCheckBrushProperty, value); }
        /// <summary>
        /// Default null, and like the other brushes it inherits down the element tree.
        /// </summary>
        public static readonly DependencyProperty ForePressCheckBrushProperty = DependencyProperty.RegisterAttached("ForePressCheckBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 文字不可用时画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetForeDisableBrush(DependencyObject obj) { return (Brush)obj.GetValue(ForeDisableBrushProperty); }
        /// <summary>
        /// Stores the value on the element passed in, not on the class, so two elements hold
        /// separate values.
        /// </summary>
        public static void SetForeDisableBrush(DependencyObject obj, Brush value) { obj.SetValue(ForeDisableBrushProperty, value); }
        /// <summary>
        /// Default null until set on the element or one of its ancestors.
        /// </summary>
        public static readonly DependencyProperty ForeDisableBrushProperty = DependencyProperty.RegisterAttached("ForeDisableBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 禁用时显示的图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetDisableIcon(DependencyObject obj) { return obj.GetValue(DisableIconProperty); }
        /// <summary>
        /// Typed as object, so any value fits, such as a string, an image source or a visual; the
        /// getter needs no cast.
        /// </summary>
        public static void SetDisableIcon(DependencyObject obj, object value) { obj.SetValue(DisableIconProperty, value); }
        /// <summary>
        /// Default null. A UIElement stored here and inherited can be shown as content in only one
        /// place at a time, since a WPF element can have only one parent.
        /// </summary>
        public static readonly DependencyProperty DisableIconProperty = DependencyProperty.RegisterAttached("DisableIcon", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 第三个图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetThirdIcon(DependencyObject obj) { return obj.GetValue(ThirdIconProperty); }
        /// <summary>
        /// Accepts any object, including null, with no validation callback.
        /// </summary>
        public static void SetThirdIcon(DependencyObject obj, object value) { obj.SetValue(ThirdIconProperty, value); }
        /// <summary>
        /// Default null; inherits like the other icon properties.
        /// </summary>
        public static readonly DependencyProperty ThirdIconProperty = DependencyProperty.RegisterAttached("ThirdIcon", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 鼠标按下后显示的图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressIcon(DependencyObject obj) { return obj.GetValue(PressIconProperty); }
        /// <summary>
        /// Same object-typed pattern as the other icons, returning null when nothing is set on the
        /// element or above it.
        /// </summary>
        public static void SetPressIcon(DependencyObject obj, object value) { obj.SetValue(PressIconProperty, value); }
        /// <summary>
        /// Default null; this value is read wherever a template binds to it.
        /// </summary>
        public static readonly DependencyProperty PressIconProperty = DependencyProperty.RegisterAttached("PressIcon", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 鼠标按下选中时候的图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressCheckIcon(DependencyObject obj) { return obj.GetValue(PressCheckIconProperty); }
        /// <summary>
        /// Setter and getter pass the value through unchanged, with no conversion.
        /// </summary>
        public static void SetPressCheckIcon(DependencyObject obj, object value) { obj.SetValue(PressCheckIconProperty, value); }
        /// <summary>
        /// Default null; inherited from ancestors when the element has no own value.
        /// </summary>
        public static readonly DependencyProperty PressCheckIconProperty = DependencyProperty.RegisterAttached("PressCheckIcon", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 图标鼠标经过时候的笔刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetOverBrush(DependencyObject obj) { return (Brush)obj.GetValue(OverBrushProperty); }
        /// <summary>
        /// Stores a Brush or null on the given element.
        /// </summary>
        public static void SetOverBrush(DependencyObject obj, Brush value) { obj.SetValue(OverBrushProperty, value); }
        /// <summary>
        /// Default null; a separate property from ForeOverBrush, so the two can differ on one
        /// element.
        /// </summary>
        public static readonly DependencyProperty OverBrushProperty = DependencyProperty.RegisterAttached("OverBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 方向
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Orientation GetOrientation(DependencyObject obj) { return (Orientation)obj.GetValue(OrientationProperty); }
        /// <summary>
        /// Only the two Orientation values can be stored here, since the setter is typed.
        /// </summary>
        public static void SetOrientation(DependencyObject obj, Orientation value) { obj.SetValue(OrientationProperty, value); }
        /// <summary>
        /// Default Orientation.Horizontal. This is a property of its own, unrelated to
        /// StackPanel.Orientation, so it moves no panel unless a template binds the panel's
        /// Orientation to it.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached("Orientation", typeof(Orientation), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 显示字符串
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetText(DependencyObject obj) { return (string)obj.GetValue(TextProperty); }
        /// <summary>
        /// Stores the string as given; no trimming or conversion happens here.
        /// </summary>
        public static void SetText(DependencyObject obj, string value) { obj.SetValue(TextProperty, value); }
        /// <summary>
        /// Default null, so GetText returns null when neither the element nor an ancestor set it,
        /// and callers that call string methods on the result must check for null first.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Distinct from Control.Padding: setting CommonAttachedHelper.Padding leaves the control's
        /// own Padding unchanged.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetPadding(DependencyObject obj) { return (Thickness)obj.GetValue(PaddingProperty); }
        /// <summary>
        /// Thickness is a struct, so each read returns a copy.
        /// </summary>
        public static void SetPadding(DependencyObject obj, Thickness value) { obj.SetValue(PaddingProperty, value); }
        /// <summary>
        /// Default new Thickness(), 0 on all four sides.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.RegisterAttached("Padding", typeof(Thickness), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Thickness属性
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Thickness GetThickness(DependencyObject obj) { return (Thickness)obj.GetValue(ThicknessProperty); }
        /// <summary>
        /// Writes the given Thickness as the element's own value, which overrides any inherited
        /// one.
        /// </summary>
        public static void SetThickness(DependencyObject obj, Thickness value) { obj.SetValue(ThicknessProperty, value); }
        /// <summary>
        /// Default new Thickness(), all sides 0; kept apart from Padding so both can be set on one
        /// element.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.RegisterAttached("Thickness", typeof(Thickness), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// int值
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static int GetIntValue(DependencyObject obj) { return (int)obj.GetValue(IntValueProperty); }
        /// <summary>
        /// Any int is accepted; no range check is registered.
        /// </summary>
        public static void SetIntValue(DependencyObject obj, int value) { obj.SetValue(IntValueProperty, value); }
        /// <summary>
        /// The default 0 is an int literal matching typeof(int); the metadata default must have
        /// exactly the registered type or RegisterAttached throws.
        /// </summary>
        public static readonly DependencyProperty IntValueProperty = DependencyProperty.RegisterAttached("IntValue", typeof(int), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// double值
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetDoubleValue(DependencyObject obj) { return (double)obj.GetValue(DoubleValueProperty); }
        /// <summary>
        /// Accepts any double, including negative values and NaN, since no validation callback is
        /// registered.
        /// </summary>
        public static void SetDoubleValue(DependencyObject obj, double value) { obj.SetValue(DoubleValueProperty, value); }
        /// <summary>
        /// The cast (double)0 is needed: a bare 0 is boxed as int, and a double property with an
        /// int default throws ArgumentException while the class is initialized, after which every
        /// accessor of this class fails.
        /// </summary>
        public static readonly DependencyProperty DoubleValueProperty = DependencyProperty.RegisterAttached("DoubleValue", typeof(double), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 边框宽度
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetStrokeThickness(DependencyObject obj) { return (double)obj.GetValue(StrokeThicknessProperty); }
        /// <summary>
        /// Stores the given width as a double on the element.
        /// </summary>
        public static void SetStrokeThickness(DependencyObject obj, double value) { obj.SetValue(StrokeThicknessProperty, value); }
        /// <summary>
        /// Default 0; a stroke bound to this without a value set draws with width 0, so no outline
        /// shows.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.RegisterAttached("StrokeThickness", typeof(double), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// bool值
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetBoolValue(DependencyObject obj) { return (bool)obj.GetValue(BoolValueProperty); }
        /// <summary>
        /// Stores the bool as the element's own value.
        /// </summary>
        public static void SetBoolValue(DependencyObject obj, bool value) { obj.SetValue(BoolValueProperty, value); }
        /// <summary>
        /// Default false until set on the element or an ancestor.
        /// </summary>
        public static readonly DependencyProperty BoolValueProperty = DependencyProperty.RegisterAttached("BoolValue", typeof(bool), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Visibility值
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Visibility GetVisibility(DependencyObject obj) { return (Visibility)obj.GetValue(VisibilityProperty); }
        /// <summary>
        /// Only Visible, Hidden or Collapsed can be stored, since the setter takes the enum.
        /// </summary>
        public static void SetVisibility(DependencyObject obj, Visibility value) { obj.SetValue(VisibilityProperty, value); }
        /// <summary>
        /// Default Visibility.Visible. Separate from UIElement.Visibility: setting this hides
        /// nothing by itself, only where a template binds UIElement.Visibility to it.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 图标显示宽度
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetIconWidth(DependencyObject obj) { return (double)obj.GetValue(IconWidthProperty); }
        /// <summary>
        /// Stores any double as the width; no check for negatives.
        /// </summary>
        public static void SetIconWidth(DependencyObject obj, double value) { obj.SetValue(IconWidthProperty, value); }
        /// <summary>
        /// Default 0, so an icon whose Width is bound to this without any value set takes no
        /// horizontal space.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.RegisterAttached("IconWidth", typeof(double), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 图标显示高度
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetIconHeight(DependencyObject obj) { return (double)obj.GetValue(IconHeightProperty); }
        /// <summary>
        /// Same pattern as IconWidth for the vertical size.
        /// </summary>
        public static void SetIconHeight(DependencyObject obj, double value) { obj.SetValue(IconHeightProperty, value); }
        /// <summary>
        /// Default 0, so a bound icon height is 0 until a value is set.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.RegisterAttached("IconHeight", typeof(double), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 第二个图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetIcon2(DependencyObject obj) { return obj.GetValue(Icon2Property); }
        /// <summary>
        /// Object-typed, so it takes any content or null.
        /// </summary>
        public static void SetIcon2(DependencyObject obj, object value) { obj.SetValue(Icon2Property, value); }
        /// <summary>
        /// Default null; kept apart from the other icon properties so each can hold its own
        /// content.
        /// </summary>
        public static readonly DependencyProperty Icon2Property = DependencyProperty.RegisterAttached("Icon2", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 第二个的按下后显示的图标
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static object GetPressIcon2(DependencyObject obj) { return obj.GetValue(PressIcon2Property); }
        /// <summary>
        /// Stores any object on the given element.
        /// </summary>
        public static void SetPressIcon2(DependencyObject obj, object value) { obj.SetValue(PressIcon2Property, value); }
        /// <summary>
        /// Default null, inheriting like the other icons.
        /// </summary>
        public static readonly DependencyProperty PressIcon2Property = DependencyProperty.RegisterAttached("PressIcon2", typeof(object), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 图标画刷
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Brush GetIconBrush(DependencyObject obj) { return (Brush)obj.GetValue(IconBrushProperty); }
        /// <summary>
        /// Stores a Brush or null as the element's own value.
        /// </summary>
        public static void SetIconBrush(DependencyObject obj, Brush value) { obj.SetValue(IconBrushProperty, value); }
        /// <summary>
        /// Default null; inherits to descendants without their own value.
        /// </summary>
        public static readonly DependencyProperty IconBrushProperty = DependencyProperty.RegisterAttached("IconBrush", typeof(Brush), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 位置
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static System.Windows.Controls.Primitives.PlacementMode GetPlacement(DependencyObject obj) { return (System.Windows.Controls.Primitives.PlacementMode)obj.GetValue(PlacementProperty); }
        /// <summary>
        /// The full type name is System.Windows.Controls.Primitives.PlacementMode, the same enum
        /// that Popup.Placement uses.
        /// </summary>
        public static void SetPlacement(DependencyObject obj, System.Windows.Controls.Primitives.PlacementMode value) { obj.SetValue(PlacementProperty, value); }
        /// <summary>
        /// Default PlacementMode.Absolute, which places a popup relative to the screen's upper-left
        /// corner instead of a target element; it acts only where a template binds a popup's
        /// Placement to it.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty = DependencyProperty.RegisterAttached("Placement", typeof(System.Windows.Controls.Primitives.PlacementMode), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(System.Windows.Controls.Primitives.PlacementMode.Absolute, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 不透明度
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetOpacity(DependencyObject obj) { return (double)obj.GetValue(OpacityProperty); }
        /// <summary>
        /// Any double can be stored; no clamping to the 0 to 1 range happens here.
        /// </summary>
        public static void SetOpacity(DependencyObject obj, double value) { obj.SetValue(OpacityProperty, value); }
        /// <summary>
        /// Default is 0, not 1 as for UIElement.Opacity, so an element whose own Opacity is bound
        /// to this with no value set anywhere above it renders fully transparent.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.RegisterAttached("Opacity", typeof(double), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 位置
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Dock GetDock(DependencyObject obj) { return (Dock)obj.GetValue(DockProperty); }
        /// <summary>
        /// Only the four Dock values can be stored, since the setter is typed.
        /// </summary>
        public static void SetDock(DependencyObject obj, Dock value) { obj.SetValue(DockProperty, value); }
        /// <summary>
        /// Default Dock.Left. Distinct from DockPanel.Dock, so it positions no child in a DockPanel
        /// unless something binds DockPanel.Dock to it.
        /// </summary>
        public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(CommonAttachedHelper), new FrameworkPropertyMetadata(Dock.Left, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));
    }
}
