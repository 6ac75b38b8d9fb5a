using System;
using System.Collections.Generic;
using Component.Survey;
using HostShare.Service;

namespace Planner
{
    /// <summary>
    /// Undo history of the planner. Each entry puts one change back: a switch toggled again, or
    /// the settings a task had before. Entries made while undoing are not kept.
    /// </summary>
    public static class HistoryHelper
    {
        private static readonly Stack<Action> Entries = new Stack<Action>();
        private static bool _mUndoing;

        public static int Count => Entries.Count;

        /// <summary>
        /// Runs an operation of the planner and logs it by its message id and name.
        /// </summary>
        public static void VoyageBaseOperate(Action operate, string msgId, string name)
        {
            operate();
            LogHelper.WriteLog(LogHelper.LogType.Operate, $"{name} ({msgId})");
        }

        public static void AddSwitch(Action toggle)
        {
            if (!_mUndoing)
                Entries.Push(toggle);
        }

        public static void AddTask(PlanSetting old, Action<PlanSetting> page)
        {
            if (!_mUndoing)
                Entries.Push(() => page(old));
        }

        /// <summary>
        /// Puts the latest change back; false when there is none.
        /// </summary>
        public static bool Undo()
        {
            if (Entries.Count == 0)
                return false;
            _mUndoing = true;
            try
            {
                Entries.Pop()();
            }
            finally
            {
                _mUndoing = false;
            }
            return true;
        }
    }
}
