/*
 * Gives derived classes a WPF dispatcher for queued work: the running application's dispatcher
 * when Application.Current exists, otherwise one on a new background STA thread named after the
 * derived type. BeginInvoke queues actions at Background priority, and Dispose shuts down only a
 * dispatcher this class started.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace AnyDataRecovery.Helper
{
    public abstract class AVDispatcher : IDisposable
    {
        Dispatcher _dispatcher;

        protected AVDispatcher()
        {
            if (Application.Current == null)
            {
                var waitHandle = new System.Threading.AutoResetEvent(false);
                Thread thread = new Thread(new ParameterizedThreadStart(DispatcherStart)) { IsBackground = true, Name = GetType().Name };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start(waitHandle);

                // Waits until the new thread has touched Dispatcher.CurrentDispatcher, which
                // creates its dispatcher, so FromThread below finds one instead of null.
                waitHandle.WaitOne();
                _dispatcher = Dispatcher.FromThread(thread);
            }
            else
                _dispatcher = Application.Current.Dispatcher;
        }

        private void DispatcherStart(object obj)
        {
            if (Dispatcher.CurrentDispatcher == null)
                throw new InvalidOperationException("Dispatcher.CurrentDispatcher is null");

            (obj as AutoResetEvent).Set();
            Dispatcher.Run();
        }

        public void BeginInvoke(Action method)
        {
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(method));
        }

        public virtual void Dispose()
        {
            if (Application.Current == null && _dispatcher != null)
            {
                _dispatcher.InvokeShutdown();
                _dispatcher = null;
            }
        }
    }
}
