/*
 * Adapts two delegates to WPF's ICommand: Execute runs the action only when CanExecute allows it,
 * and a missing predicate means the command is always enabled.
 */
using System;
using System.Windows.Input;

namespace CommonRegister.ViewModels
{
    internal class VMCommand : ICommand
    {
        private Func<object, bool> _canExecute;

        private Action<object> _execute;

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested only when a predicate exists.
        /// Without one the state never changes, so subscriptions are dropped.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public VMCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public VMCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Execute checks CanExecute again, so a direct call while the command is disabled does
            // nothing, and a null action also does nothing.
            if (_execute != null && CanExecute(parameter))
            {
                _execute(parameter);
            }
        }
    }
}
