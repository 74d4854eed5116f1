// Stand-in for TS.UI's MessageDialog: a window that shows its icon (ImageData), its content and its buttons,
// and answers the MessageBoxResult of the button that closed it (None when closed otherwise).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace TS.UI.Controls
{
    public enum MessageBoxButton
    {
        Ok
    }

    public enum MessageBoxResult
    {
        None,
        Ok,
        OK,
        Cancel,
        Ignore,
        Left,
        Middle,
        Right
    }

    public class MessageDialog : ModernWindow
    {
        const string FrameXaml =
            "<ControlTemplate TargetType='Window' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" +
            "<Border Background='{TemplateBinding Background}'><AdornerDecorator><DockPanel Margin='16'>" +
            "<ItemsControl DockPanel.Dock='Bottom' HorizontalAlignment='Right' Margin='0,16,0,0' ItemsSource='{Binding Buttons, RelativeSource={RelativeSource TemplatedParent}}'>" +
            "<ItemsControl.ItemsPanel><ItemsPanelTemplate><StackPanel Orientation='Horizontal'/></ItemsPanelTemplate></ItemsControl.ItemsPanel></ItemsControl>" +
            "<ContentControl DockPanel.Dock='Left' VerticalAlignment='Top' Margin='0,0,12,0' Content='{Binding ImageData, RelativeSource={RelativeSource TemplatedParent}}'/>" +
            "<ContentPresenter VerticalAlignment='Center'/></DockPanel></AdornerDecorator></Border></ControlTemplate>";

        public static readonly DependencyProperty ImageDataProperty = DependencyProperty.Register("ImageData", typeof(Image), typeof(MessageDialog));

        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(MessageDialog));

        public MessageDialog()
        {
            Template = (ControlTemplate)XamlReader.Parse(FrameXaml);
            SizeToContent = SizeToContent.WidthAndHeight;
            MinWidth = 320;
            MaxWidth = 560;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow.IsVisible)
                Owner = Application.Current.MainWindow;
        }

        public Image ImageData
        {
            get => (Image)GetValue(ImageDataProperty);
            set => SetValue(ImageDataProperty, value);
        }

        public IEnumerable<Button> Buttons
        {
            get => (IEnumerable<Button>)GetValue(ButtonsProperty);
            set => SetValue(ButtonsProperty, value);
        }

        public MessageBoxResult MessageBoxResult { get; private set; } = MessageBoxResult.None;

        protected virtual void SetIcon(MessageBoxImage image)
        {
        }

        protected virtual void SetButtonStyle(MessageBoxButton button)
        {
        }

        /// <summary>A button that closes the dialog with the given result.</summary>
        protected Button CreateCloseDialogButton(string content, bool isDefault, bool isCancel, MessageBoxResult result)
        {
            var button = new Button { Content = content, IsDefault = isDefault, IsCancel = isCancel, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0) };
            button.Click += (s, e) =>
            {
                MessageBoxResult = result;
                Close();
            };
            return button;
        }
    }
}
