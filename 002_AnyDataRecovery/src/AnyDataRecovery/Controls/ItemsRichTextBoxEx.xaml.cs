/*
 * Exposes a set of WPF dependency properties on a user control: a drop-down open flag and
 * visibility, a string item collection, item and text flags, an item template, two integer limits,
 * an out-of-range flag and the text. The static constructor registers every property with its type
 * and default before any instance exists. Each instance wrapper only forwards to GetValue or
 * SetValue, so XAML bindings, styles and triggers can drive the values.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace AnyDataRecovery.Controls
{
	public partial class ItemsRichTextBoxEx : UserControl
	{
		private Run m_RoundTripLine;

		private readonly System.Collections.Generic.Dictionary<string, System.Windows.Documents.Inline> _inlineCache;

		public static readonly DependencyProperty IsDropDownOpenProperty;

		public static readonly DependencyProperty DropDownVisiableProperty;

		public static readonly DependencyProperty ItemsProperty;

		public static readonly DependencyProperty HasItemProperty;

		public static readonly DependencyProperty HasTextProperty;

		public static readonly DependencyProperty ItemTemplateProperty;

		public static readonly DependencyProperty ItemsNumLimitProperty;

		public static readonly DependencyProperty TextMaxLengthProperty;

		public static readonly DependencyProperty IsOutOfRangeProperty;

		public static readonly DependencyProperty TextProperty;

		/// <summary>
		/// InitializeComponent loads the control's XAML markup and must run before any named
		/// element of that markup is used.
		/// </summary>
		public ItemsRichTextBoxEx()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The cast in this getter and the others matches the type used at registration, so
		/// unboxing cannot fail. SetValue throws an ArgumentException for a value of the wrong
		/// type.
		/// </summary>
		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		public Visibility DropDownVisiable
		{
			get { return (Visibility)GetValue(DropDownVisiableProperty); }
			set { SetValue(DropDownVisiableProperty, value); }
		}

		/// <summary>
		/// Assigning a new collection goes through SetValue and raises the registered change
		/// callback. Adding or removing strings inside the same ObservableCollection does not raise
		/// it.
		/// </summary>
		public ObservableCollection<string> Items
		{
			get { return (ObservableCollection<string>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		public bool HasItem
		{
			get { return (bool)GetValue(HasItemProperty); }
			set { SetValue(HasItemProperty, value); }
		}

		public bool HasText
		{
			get { return (bool)GetValue(HasTextProperty); }
			set { SetValue(HasTextProperty, value); }
		}

		public ControlTemplate ItemTemplate
		{
			get { return (ControlTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		public int ItemsNumLimit
		{
			get { return (int)GetValue(ItemsNumLimitProperty); }
			set { SetValue(ItemsNumLimitProperty, value); }
		}

		public int TextMaxLength
		{
			get { return (int)GetValue(TextMaxLengthProperty); }
			set { SetValue(TextMaxLengthProperty, value); }
		}

		public bool IsOutOfRange
		{
			get { return (bool)GetValue(IsOutOfRangeProperty); }
			set { SetValue(IsOutOfRangeProperty, value); }
		}

		/// <summary>
		/// The default is string.Empty rather than null, so readers see an empty string until Text
		/// is set.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		private static void ItemsRichTextbox_OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
		}

		/// <summary>
		/// Registration order does not matter here. Each property is independent, and the metadata
		/// carries its default.
		/// </summary>
		static ItemsRichTextBoxEx()
		{
			IsDropDownOpenProperty = DependencyProperty.Register(nameof(IsDropDownOpen), typeof(bool), typeof(ItemsRichTextBoxEx), new PropertyMetadata(false));
			DropDownVisiableProperty = DependencyProperty.Register(nameof(DropDownVisiable), typeof(Visibility), typeof(ItemsRichTextBoxEx), new PropertyMetadata(Visibility.Visible));
			// The default is null, so Items returns null until a collection is assigned and
			// callers must check before enumerating.
			ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(ObservableCollection<string>), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(null, ItemsRichTextbox_OnItemsChanged));
			HasItemProperty = DependencyProperty.Register(nameof(HasItem), typeof(bool), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(false));
			HasTextProperty = DependencyProperty.Register(nameof(HasText), typeof(bool), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(false));
			ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(ControlTemplate), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(null));
			// The limits default to 10 items and a text length of 20, and the control only stores
			// them.
			ItemsNumLimitProperty = DependencyProperty.Register(nameof(ItemsNumLimit), typeof(int), typeof(ItemsRichTextBoxEx), new PropertyMetadata(10));
			TextMaxLengthProperty = DependencyProperty.Register(nameof(TextMaxLength), typeof(int), typeof(ItemsRichTextBoxEx), new PropertyMetadata(20));
			IsOutOfRangeProperty = DependencyProperty.Register(nameof(IsOutOfRange), typeof(bool), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(false));
			TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ItemsRichTextBoxEx), new FrameworkPropertyMetadata(string.Empty));
		}
	}
}
