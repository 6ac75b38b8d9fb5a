using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Component.UObj;

namespace Calibrator.Common
{
    /// <summary>
    /// The list of objects a view transfers to and from the aircraft: the objects (BindUobjs),
    /// their labels (ListL) and the indexes of the ones chosen in the list (ListIBind).
    /// </summary>
    public class Transferred : UserControl
    {
        private readonly ListBox _mList = new ListBox { SelectionMode = SelectionMode.Extended };

        public Transferred(IEnumerable<UObjBase> uobjs)
        {
            BindUobjs = uobjs.ToList();
            ListL = BindUobjs.Select((u, i) => $"{i + 1}（{u.UObjName}）").ToList();
            _mList.ItemsSource = ListL;
            _mList.SelectAll();
            Content = _mList;
        }

        public List<UObjBase> BindUobjs { get; }

        public List<string> ListL { get; }

        public List<int> ListIBind => _mList.SelectedItems.Cast<string>().Select(l => ListL.IndexOf(l)).ToList();
    }
}
