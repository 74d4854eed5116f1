using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using AnyDataRecovery.Models;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Converters
{
    public partial class ImageRepairConverter : IValueConverter
    {
        private static readonly SafeDictionary<int, Tuple<FileRepair, Image>> Tasks;

        private static readonly AutoResetEvent AutoResetEvent;

        /// <summary>
        /// Runs once, on first use of the class, and starts the one worker for all queued previews.
        /// LongRunning asks for a dedicated thread, since the loop blocks on the event.
        /// </summary>
        static ImageRepairConverter ()
        {
            Tasks = new SafeDictionary<int, Tuple<FileRepair, Image>>();
            AutoResetEvent = new AutoResetEvent(false);

            Task.Factory.StartNew(delegate { TaskRun(); }, TaskCreationOptions.LongRunning);
        }

        private static void TaskRun ()
        {
            while (true)
            {
                // Checked once per pass, so the worker only stops after it wakes from WaitOne.
                if (GlobalData.IsClosed)
                {
                    break;
                }

                foreach (var key in Tasks.GetKeys())
                {
                    var task = Tasks[key];
                    // An entry without a file stays queued for a later pass; an entry without an
                    // image control is dropped.
                    if (task?.Item1 == null)
                    {
                        continue;
                    }
                    if (task.Item2 == null)
                    {
                        Tasks.Remove(key);
                        continue;
                    }

                    var file = task.Item1;
                    var imageControl = task.Item2;

                    // A successfully decoded file shows the picture from its bytes; any other
                    // state shows the icon for its extension.
                    if (file.Decode == FileDecode.Success)
                    {
                        var source = GetImageFromBytes(file.Data, 48);
                        // A preview that fails to load is dropped so it is not retried on every
                        // pass.
                        if (source == null)
                        {
                            Tasks.Remove(key);
                            continue;
                        }
                        // Source must be set on the control's own dispatcher thread; Invoke blocks
                        // the worker until the UI has applied it.
                        imageControl.Dispatcher.Invoke(delegate { imageControl.Source = source; },
                            DispatcherPriority.Background);
                    }
                    else
                    {
                        var source = GetImageFromIcon(file.ExtentionName, 256);
                        if (source == null)
                        {
                            Tasks.Remove(key);
                            continue;
                        }
                        imageControl.Dispatcher.Invoke(delegate { imageControl.Source = source; },
                            DispatcherPriority.Background);
                    }

                    Tasks.Remove(key);
                }

                // Sleeps until signalled, then scans the queue again.
                AutoResetEvent.WaitOne();
            }
        }

        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }

        private void Image_Loaded (object sender, RoutedEventArgs e)
        {
        }


        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Drops every queued preview that has not been loaded yet.
        /// </summary>
        public static void Clear ()
        {
            Tasks.Clear();
        }
    }
}
