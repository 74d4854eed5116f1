// Stand-in for TS.UI's view base classes: a view takes its model (GetViewModel) as DataContext and activates it
// when it loads, and moves its navigation host to another page.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace TS.UI.UIBase
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Called each time the view showing this model loads.</summary>
        public virtual void OnActive()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ViewBase : UserControl
    {
        public ViewBase()
        {
            Loaded += (s, e) =>
            {
                var model = GetViewModel();
                if (model == null)
                    return;
                DataContext = model;
                model.OnActive();
            };
        }

        public virtual ViewModelBase GetViewModel()
        {
            return DataContext as ViewModelBase;
        }

        /// <summary>Navigates the frame or navigation window that hosts this view to the page at the pack URI.</summary>
        public void GoToPage(string page)
        {
            NavigationService.GetNavigationService(this)?.Navigate(new Uri(page, UriKind.RelativeOrAbsolute));
        }
    }
}
