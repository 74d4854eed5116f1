using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Observable list that worker threads may fill: changes run on the thread that created it.
    /// </summary>
    public class ThreadSafeCollection<T> : ObservableCollection<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        protected override void InsertItem(int index, T item)
        {
            if (_dispatcher.CheckAccess())
                base.InsertItem(index, item);
            else
                _dispatcher.Invoke(() => base.InsertItem(index, item));
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}
