/*
 * Base window for the library's dialogs. It registers three bool dependency properties for
 * templates to bind, makes the control look up its default style under the DialogBase key, and
 * wires the standard window commands and browse-back to handlers on the window itself. Closing can
 * be vetoed through FuncManualCloseResult, and going back is passed to ActGoBack, so owners change
 * behaviour by assigning these members. Subclasses call ClipCornerRadius to keep their content
 * inside the rounded border.
 */
using CommonRegister.Helpers;
using System.Windows;
using System.Windows.Controls;
using System;
using CommonRegister.HelpersInternal;
using System.Windows.Input;

namespace CommonRegister.Views
{
    public class DialogBase:Window
    {
        /// <summary>
        /// Defaults are set in the static constructor: ShowGoback false, ShowCloseWindow and
        /// CanGoback true.
        /// </summary>
        public static readonly DependencyProperty ShowGobackProperty;
        public static readonly DependencyProperty ShowCloseWindowProperty;
        public static readonly DependencyProperty CanGobackProperty;
        public bool ShowGoback
        {
            get
            {
                return (bool)GetValue(ShowGobackProperty);
            }
            set
            {
                SetValue(ShowGobackProperty, value);
            }
        }
        public bool ShowCloseWindow
        {
            get
            {
                return (bool)GetValue(ShowCloseWindowProperty);
            }
            set
            {
                SetValue(ShowCloseWindowProperty, value);
            }
        }
        public bool CanGoback
        {
            get
            {
                return (bool)GetValue(CanGobackProperty);
            }
            set
            {
                SetValue(CanGobackProperty, value);
            }
        }

        /// <summary>
        /// Called with the BrowseBack event args when that command runs; when null the command does
        /// nothing.
        /// </summary>
        public Action<ExecutedRoutedEventArgs> ActGoBack;
        /// <summary>
        /// Consulted before closing: returning false keeps the window open, and when unset the
        /// window always closes.
        /// </summary>
        public Func<bool> FuncManualCloseResult { get; set; }
        static DialogBase()
        {
            ShowGobackProperty = DependencyProperty.Register("ShowGoback", typeof(bool), typeof(DialogBase),
                   new PropertyMetadata(false)
                   );
            ShowCloseWindowProperty = DependencyProperty.Register("ShowCloseWindow", typeof(bool), typeof(DialogBase),
                new PropertyMetadata(true)
                );
            CanGobackProperty=DependencyProperty.Register("CanGoback", typeof(bool), typeof(DialogBase),
                new PropertyMetadata(true)
                );

            // Overriding the default style key lets a theme style keyed by DialogBase apply to
            // this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogBase), new FrameworkPropertyMetadata(typeof(DialogBase)));
        }

        public DialogBase()
        {
            DefaultStyleKey = typeof(DialogBase);
            //命令绑定
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            // Maximize and restore share OnCanResizeWindow, so both are disabled unless the window
            // is resizable.
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack, OnGoBack, OnCanGoBack));
            ResourceDictionaryHelper.SetFontFamilyForWindow(this);
        }

        protected void ClipCornerRadius(FrameworkElement grid)
        {
            var corner = CommonAttachedHelper.GetCornerRadius(this);
            // Insets the clip by half the left border so it follows the inner edge of the stroke;
            // a top-left radius of 8 and a 2-pixel border give 7. Only the top-left corner and the
            // left border feed the single radius passed on.
            double clipRadius = corner.TopLeft - BorderThickness.Left / 2.0;
            ViewHelper.ClipCornerRadius(grid, clipRadius);
        }

        private void OnCanGoBack(object sender, CanExecuteRoutedEventArgs e)
        {
            // Browse-back is enabled whatever the CanGoback property holds; this handler does not
            // read it.
            e.CanExecute = true;
        }
        private void OnGoBack(object sender, ExecutedRoutedEventArgs e)
        {
            ActGoBack?.Invoke(e);
        }


        private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanMinimize and NoResize both disable maximize and restore.
            e.CanExecute = ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip;
        }

        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Minimize is allowed for every mode except NoResize, CanMinimize included.
            e.CanExecute = ResizeMode != ResizeMode.NoResize;
        }

        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            // The veto runs before SystemCommands.CloseWindow, so a vetoed request never raises
            // the window's Closing event.
            if(FuncManualCloseResult!=null && !FuncManualCloseResult())
            {
                return;
            }
            SystemCommands.CloseWindow(this);
        }

        private void OnMaximizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void OnRestoreWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }
        /// <summary>
        /// The default just replaces Content; overrides can place the content elsewhere.
        /// </summary>
        public virtual void SetContent(object content)
        {
            Content = content;
        }



    }
}
