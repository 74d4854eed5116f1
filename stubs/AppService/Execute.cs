// Stand-in for AppService's Execute: runs work on the application's UI thread (at once when already there or when
// there is no application).
using System;
using System.Windows;

namespace AppService.Core
{
    public static class Execute
    {
        public static void OnUIThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        public static void UIThreadBeginInvoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
