// Stand-in for the maker's TS.MvvmLight commands: only the members the project calls; the action can be set after construction.
using System;
using System.Windows.Input;

namespace TS.MvvmLight.Command
{
    public class DelegateCommand : ICommand
    {
        public DelegateCommand()
        {
        }

        public DelegateCommand(Action execute)
        {
            ExecuteAction = parameter => execute();
        }

        public DelegateCommand(Action<object> execute)
        {
            ExecuteAction = execute;
        }

        /// <summary>A command that can run only while <paramref name="canExecute"/> says so.</summary>
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            ExecuteAction = execute;
            _canExecute = canExecute;
        }

        private readonly Func<object, bool> _canExecute;

        public Action<object> ExecuteAction { get; set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => ExecuteAction?.Invoke(parameter);
    }

    public class DelegateCommand<T> : ICommand
    {
        public DelegateCommand(Action<T> execute)
        {
            ExecuteAction = execute;
        }

        public Action<T> ExecuteAction { get; set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => ExecuteAction?.Invoke(parameter is T value ? value : default(T));
    }
}
