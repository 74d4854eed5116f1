// Stand-in for the maker's TS.MvvmLight page navigation: the current page, the parameter it was opened with, and the way back.
using System;
using System.Collections.Generic;

namespace TS.MvvmLight.Views
{
    public class NavigationService<T>
    {
        private readonly Stack<KeyValuePair<T, object>> _back = new Stack<KeyValuePair<T, object>>();

        public NavigationService(T firstPage)
        {
            CurrentPage = firstPage;
        }

        public T CurrentPage { get; private set; }

        public object CurrentParameter { get; private set; }

        /// <summary>Raised after each change of page, with the new page.</summary>
        public event Action<T> Navigated;

        public void NavigateTo(T page, object parameter = null)
        {
            _back.Push(new KeyValuePair<T, object>(CurrentPage, CurrentParameter));
            Show(page, parameter);
        }

        public void GoBack()
        {
            if (_back.Count > 0)
            {
                var last = _back.Pop();
                Show(last.Key, last.Value);
            }
        }

        private void Show(T page, object parameter)
        {
            CurrentPage = page;
            CurrentParameter = parameter;
            Navigated?.Invoke(page);
        }
    }
}
