using System.Collections.Generic;
using System.Linq;

namespace Component.UAV
{
    /// <summary>
    /// The log metadata known from the aircraft. Pulled metadata waits until TryFlush takes it
    /// into the pool, where a later copy of the same address replaces the earlier one.
    /// </summary>
    public static class LogPool
    {
        private static readonly Dictionary<uint, LogMeta> Pool = new Dictionary<uint, LogMeta>();
        private static readonly List<LogMeta> Pending = new List<LogMeta>();

        /// <summary>
        /// False when that address is already waiting.
        /// </summary>
        public static bool Pull(LogMeta meta)
        {
            lock (Pool)
            {
                if (Pending.Any(m => m.Addr == meta.Addr)) return false;
                Pending.Add(meta);
                return true;
            }
        }

        /// <summary>
        /// Takes the waiting metadata into the pool and returns it.
        /// </summary>
        public static LogMeta[] TryFlush()
        {
            lock (Pool)
            {
                foreach (var meta in Pending) Pool[meta.Addr] = meta;
                var flushed = Pending.ToArray();
                Pending.Clear();
                return flushed;
            }
        }

        /// <summary>
        /// The pool's metadata of the same address, or the given one while the pool has none.
        /// </summary>
        public static LogMeta GetLogMeta(LogMeta meta)
        {
            lock (Pool)
                return Pool.TryGetValue(meta.Addr, out var pooled) ? pooled : meta;
        }
    }
}
