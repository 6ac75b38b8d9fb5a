/*
 * Holds a named value of type T whose assignments go through a change callback that can veto them,
 * and can send the stored value to its handlers again on demand.
 */
using System.Runtime.CompilerServices;

namespace Component.UAV
{
    public class Property<T>
    {
        private readonly string _mName;
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get => _mName; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Property(string name) => _mName = name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => _mName;

        private T _mValue;  //!强烈建议不要使用该域！
        public T Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Handlers get the new value before it is stored, so sender.Value still returns
                // the old one; with several handlers attached, only the last one's return value
                // decides whether the assignment is kept.
                if (_mChangedHandler != null && !_mChangedHandler(this, value)) return;
                _mValue = value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _mValue;
        }

        /// <summary>
        /// 回调(返回True，会继续向下传播，False则终止)
        /// </summary>
        public delegate bool PropertyChangedHandler(Property<T> sender, T val);
        private PropertyChangedHandler _mChangedHandler;
        public event PropertyChangedHandler Changed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add => _mChangedHandler += value;
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove => _mChangedHandler -= value;
        }

        /// <summary>
        /// Sends the stored value to the handlers again; their return values are ignored and the
        /// value is left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NotifyChanged() => _mChangedHandler?.Invoke(this, _mValue);
    }
}
