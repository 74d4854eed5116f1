/*
 * Implements the code-behind of a WPF control whose state and settings are dependency properties:
 * an observable collection of string items, a text value, limits on item count and text length,
 * drop-down open and visibility values, and status flags. A static constructor registers every
 * property once for the type, with defaults such as an item limit of 10 and a text length of 8.
 * Each instance constructor then loads the markup, creates a private dictionary and assigns a
 * fresh items collection, which passes through the change callback registered for Items.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Windows;

namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// Interaction logic for ItemsRichTextBox.xaml
    /// </summary>
    public partial class ItemsRichTextBox
    {
        private Run m_currentSelectRun;
        /// <summary>
        /// Readonly, so the one dictionary created in the constructor stays with the instance for
        /// its whole life.
        /// </summary>
        private readonly Dictionary<string, Inline> m_inlines;
        private bool m_isUpdating;

        public ItemsRichTextBox()
        {
            // Loads the XAML that this partial class is paired with, so elements declared there
            // exist once the constructor continues.
            InitializeComponent();

            m_inlines = new Dictionary<string, Inline>();
            // Assigned per instance rather than as the registered default, because a default
            // object in metadata would be one collection shared by every instance. The setter goes
            // through SetValue, so the value changes from null to this collection and
            // OnItemsChanged is raised.
            Items = new ObservableCollection<string>();
        }
        /// <summary>
        /// Registered with plain PropertyMetadata, so a binding on this property is one-way unless
        /// the binding states its mode.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty;
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)GetValue(IsDropDownOpenProperty);
            }
            set
            {
                SetValue(IsDropDownOpenProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Visibility.Visible until set.
        /// </summary>
        public static readonly DependencyProperty DropDownVisiableProperty;

        public Visibility DropDownVisiable
        {
            get
            {
                return (Visibility)GetValue(DropDownVisiableProperty);
            }
            set { SetValue(DropDownVisiableProperty, value); }
        }

        public static readonly DependencyProperty ItemsProperty;

        public ObservableCollection<string> Items
        {
            get { return (ObservableCollection<string>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// No callback or coercion is registered for this flag, so it changes only when a caller
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty HasItemProperty;
        public bool HasItem
        {
            get { return (bool)GetValue(HasItemProperty); }
            set { SetValue(HasItemProperty, value); }
        }

        /// <summary>
        /// Like HasItem, this flag has no callback and is not derived from Text by the property
        /// system.
        /// </summary>
        public static readonly DependencyProperty HasTextProperty;
        public bool HasText
        {
            get { return (bool)GetValue(HasTextProperty); }
            set { SetValue(HasTextProperty, value); }
        }

        public static readonly DependencyProperty ItemTemplateProperty;
        public ControlTemplate ItemTemplate
        {
            get
            { 
                return (ControlTemplate)GetValue(ItemTemplateProperty);
            }
            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 10 when never set.
        /// </summary>
        public static readonly DependencyProperty ItemsNumLimitProperty;
        public int ItemsNumLimit
        {
            get
            {
                return (int)GetValue(ItemsNumLimitProperty);
            }
            set
            {
                SetValue(ItemsNumLimitProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 8 when never set.
        /// </summary>
        public static readonly DependencyProperty TextMaxLengthProperty;
        public int TextMaxLength
        {
            get
            {
                return (int)GetValue(TextMaxLengthProperty);
            }
            set
            {
                SetValue(TextMaxLengthProperty, value);
            }
        }

        /// <summary>
        /// Has no callback, so it holds whatever value was last set, defaulting to false.
        /// </summary>
        public static readonly DependencyProperty IsOutOfRangeProperty;
        public bool IsOutOfRange
        {
            get
            {
                return (bool)GetValue(IsOutOfRangeProperty);
            }
            set
            {
                SetValue(IsOutOfRangeProperty, value);
            }
        }

        public static readonly DependencyProperty TextProperty;
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            // Bindings and XAML call SetValue directly and skip this wrapper, so any logic added
            // here would not run for bound changes; such logic belongs in a property-changed
            // callback.
            set
            {
                SetValue(TextProperty, value);
            }
        }
        /// <summary>
        /// The static readonly property fields can be assigned only here, and this runs before any
        /// instance or static member of the type is used, so the fields are ready when the wrappers
        /// call GetValue or SetValue.
        /// </summary>
        static ItemsRichTextBox()
        {
            IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(ItemsRichTextBox), new PropertyMetadata(false));
            DropDownVisiableProperty = DependencyProperty.Register("DropDownVisiable", typeof(Visibility), typeof(ItemsRichTextBox),
                new PropertyMetadata(Visibility.Visible));

            // Links Items changes to OnItemsChanged; the null default means an instance has no
            // collection until one is assigned.
            ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<string>),
                typeof(ItemsRichTextBox), new FrameworkPropertyMetadata(null, OnItemsChanged));

            HasItemProperty = DependencyProperty.Register("HasItem", typeof(bool), typeof(ItemsRichTextBox),
                new FrameworkPropertyMetadata(false));

            HasTextProperty = DependencyProperty.Register("HasText", typeof(bool), typeof(ItemsRichTextBox),
                new FrameworkPropertyMetadata(false));

            ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate),
                typeof(ItemsRichTextBox), new FrameworkPropertyMetadata(null));

            ItemsNumLimitProperty = DependencyProperty.Register("ItemsNumLimit", typeof(int), typeof(ItemsRichTextBox),
                new PropertyMetadata(10));

            IsOutOfRangeProperty = DependencyProperty.Register("IsOutOfRange", typeof(bool), typeof(ItemsRichTextBox),
                new FrameworkPropertyMetadata(false));

            TextProperty = DependencyProperty.Register("Text", typeof(string),
                typeof(ItemsRichTextBox), new FrameworkPropertyMetadata(string.Empty));

            TextMaxLengthProperty = DependencyProperty.Register("TextMaxLength", typeof(int), typeof(ItemsRichTextBox),
                new PropertyMetadata(8));
        }

        /// <summary>
        /// Static because the property system calls it for every instance; d is the control whose
        /// Items changed, and e carries the old and new collections.
        /// </summary>
        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void UpdateItems()
        {
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void InsertItem(string item)
        {
        }

        private void TextBox_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
