using System.Collections.Concurrent;

namespace GISView
{
    /// <summary>
    /// Hands out reusable transaction objects of one kind: Lease takes a returned one or makes a
    /// new one, Return puts one back for the next Lease.
    /// </summary>
    public class TransactsPool<T> where T : new()
    {
        private static readonly TransactsPool<T> _mInstance = new TransactsPool<T>();
        private readonly ConcurrentBag<T> _mFree = new ConcurrentBag<T>();

        public static TransactsPool<T> Instance() => _mInstance;

        public T Lease() => _mFree.TryTake(out var t) ? t : new T();

        public void Return(T t) => _mFree.Add(t);
    }
}
