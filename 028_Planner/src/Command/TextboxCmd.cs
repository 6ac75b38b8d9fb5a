using System;
using System.Windows.Input;
using Component.Survey;

namespace Planner.Command
{
    /// <summary>
    /// Undo command of the task settings form, and the history entries its changes leave: each
    /// switch toggles its option back, PlanPage puts a task's earlier settings back.
    /// </summary>
    public class TextboxCmd : ICommand
    {
        private readonly TaskSettingView _mView;

        public TextboxCmd(TaskSettingView view)
        {
            _mView = view;
        }

        public Action IsTieLineSwitch => () => _mView.IsTieLine = !_mView.IsTieLine;

        public Action IsTerrainFollowSwitch => () => _mView.IsTerrainFollow = !_mView.IsTerrainFollow;

        public Action IsCornerLineSwitch => () => _mView.IsCornerLine = !_mView.IsCornerLine;

        public Action<PlanSetting> PlanPage => _mView.Restore;

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => HistoryHelper.Count > 0;

        public void Execute(object parameter) => HistoryHelper.Undo();
    }
}
