using System;
using System.Windows.Input;

namespace IxdeNia.Helpers.Context
{
    /// <summary>
    /// Command that runs the given action; always executable.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();
    }

    /// <summary>
    /// Command that hands its parameter, converted to T, to the given action.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter is T value)
                _execute(value);
            else if (parameter != null && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                _execute((T)Convert.ChangeType(parameter, typeof(T)));
            else
                _execute(default(T));
        }
    }
}
