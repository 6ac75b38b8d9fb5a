/*
 * Adapts a string-taking action and a parameterless predicate to ICommand. CanExecute ignores its
 * parameter.
 */
using System;
using System.Windows.Input;

namespace GISView
{
    internal class ButtonStrCmd : ICommand
    {
        private readonly Action<string> _toExecute;
        private readonly Func<bool> _toCanExecute;

        /// <summary>
        /// This class never raises the event.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public ButtonStrCmd(Action<string> toEx, Func<bool> canExec)
        {
            _toExecute = toEx;
            _toCanExecute = canExec;
        }

        public bool CanExecute(object parameter)
        {
            return _toCanExecute();
        }

        public void Execute(object parameter)
        {
            // A non-string parameter throws InvalidCastException, while null passes through as
            // null.
            var indx = (string)parameter;
            _toExecute(indx);
        }
    }
}
