using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Component.GIS
{
    #region Mark Admin
    /// <summary>
    /// This is the admin class for MarkItem.
    /// Every other modules should have an instance of MarkAdmin.
    /// </summary>
    [Serializable]
    public class MarkAdmin
    {
        private string _name;

        /// <summary> This event will be notified when a new MarkItem is added succeed. </summary>
        public event EventHandler MarkAddMsg;

        /// <summary> This event will be notified when a new MarkItem is deleted succeed. </summary>
        public event EventHandler MarkDeleteMsg;

        /// <summary> This event will be notified when any MarkItem is cleared succeed. </summary>
        public event EventHandler MarkClearMsg;

        /// <summary> This event will be notified when any MarkItem property changed. </summary>
        public event EventHandler MarkChangedMsg;

        /// <summary> This event will be notified when any the MarkAdmin property changed.  </summary>
        public event RenderPropertyChangeHandler PropertyChanged;

        /// <summary>
        /// Every read or write of this list inside MarkAdmin happens under _locker.
        /// </summary>
        private readonly List<MarkItem> _mMarkList;

        private RenderProperty.RenderProperty _mRenderProperty;

        private readonly object _locker;


        private static readonly Dictionary<string, MarkAdmin> NamedAdmins = new Dictionary<string, MarkAdmin>();

        /// <summary>
        /// The shared admin of this name; the first call for a name creates it, so every module
        /// asking for one name draws into the same admin.
        /// </summary>
        public static MarkAdmin FindMarkAdmin(string name)
        {
            lock (NamedAdmins)
            {
                if (!NamedAdmins.TryGetValue(name, out var admin))
                    NamedAdmins[name] = admin = new MarkAdmin(name);
                return admin;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkAdmin(string name)
        {
            _name = name;
            _mMarkList = new List<MarkItem>();
            _locker = new object();
            _mRenderProperty = new RenderProperty.RenderProperty(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
            => _name;

        public ReadOnlyCollection<MarkItem> MarkList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                lock (_locker)
                {
                    // The wrapper is a view of _mMarkList, not a copy. Later Add and Delete calls
                    // show through it, and reading it does not take _locker.
                    return new ReadOnlyCollection<MarkItem>(_mMarkList);
                }
            }
        }

        public RenderProperty.RenderProperty Property
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mRenderProperty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is written without _locker. PropertyChanged is raised on every set,
                // even when the value is the same.
                _mRenderProperty = value;
                NotifyPropertyChange();
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(MarkItem item)
        {
            lock (_locker)
            {
                // Null and duplicate items are accepted. Handlers run while _locker is held, so a
                // handler that calls back from the same thread re-enters, while another thread
                // blocks until it returns.
                _mMarkList.Add(item);
                if (MarkAddMsg != null)
                    MarkAddMsg(this, new MarkEventArgs(this, item));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRange(IEnumerable<MarkItem> markItems)
        {
            // A null sequence is ignored and no event is raised.
            if (markItems != null)
            {
                lock (_locker)
                {
                    // MarkEventArgs enumerates markItems a second time to build its own array.
                    _mMarkList.AddRange(markItems);
                    if (MarkAddMsg != null)
                        MarkAddMsg(this, new MarkEventArgs(this, markItems));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete(MarkItem item)
        {
            lock (_locker)
            {
                // Only the first occurrence is removed. MarkDeleteMsg is raised even when the item
                // was not in the list.
                _mMarkList.Remove(item);
                if (MarkDeleteMsg != null)
                    MarkDeleteMsg(this, new MarkEventArgs(this, item));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Delete(int index)
        {
            lock (_locker)
            {
                // An index out of range throws before anything changes, and no event is raised.
                // The item is read before RemoveAt so the event can carry it.
                MarkItem item = _mMarkList[index];
                _mMarkList.RemoveAt(index);
                if (MarkDeleteMsg != null)
                    MarkDeleteMsg(this, new MarkEventArgs(this, item));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            lock (_locker)
            {
                // The event arguments are built after Clear, so MarkItems is an empty array and
                // the removed items are not passed to handlers.
                _mMarkList.Clear();
                if (MarkClearMsg != null)
                    MarkClearMsg(this, new MarkEventArgs(this, _mMarkList));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkItem Find(string itemName)
        {
            if (itemName == null)
                return null;

            lock (_locker)
            {
                // Returns the first item whose Name matches by ordinal, case-sensitive comparison,
                // or null when none does.
                return _mMarkList.Find(delegate (MarkItem item)
                {
                    return item.Name == itemName;
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkItem Find(AbsPos pos)
        {
            if (pos == null)
                return null;

            lock (_locker)
            {
                return this._mMarkList.Find(delegate (MarkItem item)
                {
                    // Compares by AbsPos.Equals (latitude and longitude).
                    return pos.Equals(item.Pos);
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMarkLabelVisible(bool isVisible)
        {
            lock (_locker)
            {
                // Updates the render property without raising PropertyChanged. The items below
                // change without raising MarkChangedMsg.
                _mRenderProperty.IsInfoShown = isVisible;

                foreach (MarkItem item in MarkList)
                {
                    item.IsInfoShown = isVisible;
                }
            }
        }

        /// <summary> Helper delegate of property change event. </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void NotifyPropertyChange()
        {
            lock (_locker)
            {
                // Handlers receive the render property value as read under the lock.
                PropertyChanged?.Invoke(this, _mRenderProperty);
            }
        }

        /// <summary>
        /// Helper delegate of markItem Changed event.
        /// </summary>
        /// <param name="sender"> Event provoker object. </param>
        /// <param name="markItem"> A markItem that is changed. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NotifyMarkChanged(object sender, MarkItem markItem)
        {
            lock (_locker)
            {
                // The event's sender is always this MarkAdmin.
                MarkChangedMsg?.Invoke(this, new MarkEventArgs(this, markItem));
            }
        }

        private readonly Dictionary<string, MarkAdmin> _mCollections = new Dictionary<string, MarkAdmin>();

        /// <summary>
        /// The admin's collection of marks of this name (e.g. one trace per aircraft type),
        /// created empty on first use.
        /// </summary>
        public MarkAdmin Collection(string name)
        {
            lock (_mCollections)
            {
                if (!_mCollections.TryGetValue(name, out var collection))
                    _mCollections[name] = collection = new MarkAdmin(name);
                return collection;
            }
        }

        /// <summary>
        /// Further values that go with the marks, such as their "Style"; an absent key reads null.
        /// </summary>
        public Hashtable Etc { get; } = new Hashtable();
    }

    /// <summary>MarkItem admin events argument class. </summary>
    public class MarkEventArgs : EventArgs
    {
        private readonly MarkAdmin _admin;
        private readonly MarkItem _item;
        /// <summary>
        /// Only one of _item and _items is set, depending on the constructor used. The other stays
        /// null.
        /// </summary>
        private readonly MarkItem[] _items;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkEventArgs(MarkAdmin admin, MarkItem item)
        {
            this._admin = admin;
            this._item = item;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkEventArgs(MarkAdmin admin, IEnumerable<MarkItem> items)
        {
            this._admin = admin;
            // The items are copied when the arguments are built, so later list changes do not
            // reach handlers. A null sequence throws ArgumentNullException.
            this._items = items.ToArray();
        }

        public MarkAdmin Admin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _admin; }
        }

        public MarkItem MarkItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._item;
            }
        }

        public MarkItem[] MarkItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._items;
            }
        }
    }
    #endregion

    #region Mark Item
    /// <summary> This is the MarkItem class. </summary>
    [Serializable]
    public class MarkItem
    {
        private string _name;
        private string _note;
        private AbsPos _pos;
        private int _yaw;
        private object _tag;
        private int _radius;
        private bool _isVisible;
        private bool _isEnabled;
        private bool _isSelected;
        private bool _isLocked;
        private bool _isShowInfo;

        /// <summary>
        /// Fixed at construction and may be null. Add does not check that it matches the admin the
        /// item is added to. Setters on this class raise no events.
        /// </summary>
        private readonly MarkAdmin _admin;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkItem(MarkAdmin admin)
        {
            // All other fields start as null, zero or false.
            _name = "NEW_POS";
            _isEnabled = true;
            _isVisible = true;
            _admin = admin;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }

        public string Note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _note; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _note = value; }
        }

        public AbsPos Pos
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _pos; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _pos = value; }
        }

        public int Yaw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _yaw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _yaw = value; }
        }

        public object Tag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tag; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tag = value; }
        }

        public int Radius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _radius; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _radius = value; }
        }

        public bool IsVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isVisible = value; }
        }

        public bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isEnabled = value; }
        }

        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isSelected = value; }
        }

        public bool IsLocked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isLocked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isLocked = value; }
        }

        public bool IsInfoShown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isShowInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isShowInfo = value; }
        }

        public MarkAdmin Admin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _admin; }
        }

        /// <summary>
        /// How this mark is drawn; each mark has its own.
        /// </summary>
        public RenderProperty.Style Style { get; set; } = new RenderProperty.Style();

        /// <summary>
        /// Whether the symbol turns with the heading instead of keeping Yaw.
        /// </summary>
        public bool IsAutoBearing { get; set; }

        /// <summary>
        /// The corners of an area mark; empty for a point.
        /// </summary>
        public List<AbsPos> Points { get; } = new List<AbsPos>();

        /// <summary>
        /// Further values that go with the mark, such as the map's marker drawing it; an absent key
        /// reads null.
        /// </summary>
        public Hashtable Etc { get; } = new Hashtable();
    }
    #endregion
}
