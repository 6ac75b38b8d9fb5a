/*
 * Wraps a pair of delegates as a WPF command that, when allowed, asks the user for a .kml save
 * path and passes the chosen path to the execute delegate.
 */
using System;
using System.Windows.Input;
using Microsoft.Win32;

namespace HostShare.GMap
{
    public class ExportKMLCmd : ICommand
    {
        private readonly Action<string> _toExecute;
        private readonly Func<bool> _toCanExecute;

        public event EventHandler CanExecuteChanged;

        public ExportKMLCmd(Action<string> toEx, Func<bool> canExec)
        {
            _toExecute = toEx;
            _toCanExecute = canExec;
        }


        /// <summary>
        /// A null predicate leaves the command always enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (_toCanExecute != null)
            {
                return _toCanExecute();
            }

            return true;
        }

        /// <summary>
        /// Rechecks CanExecute itself, so a direct call while disabled does nothing, and cancelling
        /// the dialog skips the callback.
        /// </summary>
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                SaveFileDialog save=new SaveFileDialog();
                save.Filter = "KML Files|*.kml";
                save.DefaultExt = ".kml";
                save.FileName = "UAVTrace";
                if (save.ShowDialog() == true)
                {
                    _toExecute(save.FileName);
                }
            }
        }
    }
}
