using System;
using System.Linq;
using System.Windows.Threading;
using TS.MvvmLight;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// What the dialog models ask of the screen: run on the UI thread, whether a window is up, and
    /// a request to close the window that shows them.
    /// </summary>
    public static class Common
    {
        /// <summary>The token of the close requests that BroadcastClose sends.</summary>
        public static readonly object CloseToken = new object();

        /// <summary>
        /// The UI thread's dispatcher; the window that hosts a model sets it. Without one the action
        /// runs on the calling thread.
        /// </summary>
        public static Dispatcher UIDispatcher { get; set; }

        public static void UIInvoke(Action action)
        {
            var dispatcher = UIDispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                Invoke(dispatcher, action);
        }

        static void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        /// <summary>Whether a window of this type name is open and visible.</summary>
        public static bool IsShown(string windowTypeName)
        {
            return System.Windows.Application.Current?.Windows.OfType<System.Windows.Window>().Any(w => w.GetType().Name == windowTypeName && w.IsVisible) == true;
        }

        /// <summary>Asks the window whose DataContext is this model to close.</summary>
        public static void BroadcastClose(this ViewModelBase model)
        {
            Messenger.Default.Send(model, CloseToken);
        }
    }

    public static class Consts
    {
        /// <summary>The main window's type name.</summary>
        public const string MW_NAME = "MainWindow";
    }
}
