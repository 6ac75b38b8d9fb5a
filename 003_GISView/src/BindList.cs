/*
 * Holds distinct values behind a lock on the inner list, and raises PropertyChanged for Count only
 * after an Add or Remove that changed the list, with the event raised outside the lock. Adding a
 * value already held, or removing one not held, changes nothing and raises no event.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GISView
{
    /// <summary>
    /// A set of values that tells when its count changes.
    /// </summary>
    public class BindList<T> : INotifyPropertyChanged
    {
        private readonly List<T> _mItems = new List<T>();

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get
            {
                lock (_mItems) return _mItems.Count;
            }
        }

        public bool Has(T item)
        {
            lock (_mItems) return _mItems.Contains(item);
        }

        public void Add(T item)
        {
            lock (_mItems)
            {
                if (_mItems.Contains(item)) return;
                _mItems.Add(item);
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }

        public void Remove(T item)
        {
            // Remove returns false for a value not held; the method then returns before the event
            // is raised.
            lock (_mItems)
                if (!_mItems.Remove(item)) return;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }
    }
}
