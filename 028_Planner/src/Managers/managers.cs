using System.Collections.ObjectModel;
using Planner.Models;

namespace Planner.Managers
{
    /// <summary>
    /// The nodes drawn on the planner's map (Ins: the one instance).
    /// </summary>
    public class managers
    {
        private static readonly managers _mIns = new managers();

        public static managers Ins() => _mIns;

        public ObservableCollection<BaseNode> Models { get; } = new ObservableCollection<BaseNode>();
    }
}
