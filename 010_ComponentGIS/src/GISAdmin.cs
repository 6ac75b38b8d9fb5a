namespace Component.GIS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Component.Share;

    #region GISAdmin
    /// <summary>
    /// Only Reg and UnReg take LockObj, so each change to Adapters happens under it. Any other use
    /// of Adapters does not take the lock.
    /// </summary>
    public static class GISAdmin
    {
        /// <summary>Lock any shared data access or manipulation.</summary>
        private static readonly object LockObj = new object();

        /// <summary>Raise if any GIS adapter is ready.</summary>
        public static event GISAdapterHandler GISReadyEvent;

        /// <summary>Raise if any GIS adapter need to reset.</summary>
        public static event GISAdapterHandler GISRemoveEvent;

        /// <summary>Registered GIS adapters.</summary>
        public static readonly List<IGISAdapter> Adapters;

        /// <summary>
        /// GIS admin class constructor. 
        /// Used for Init some static value(s).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GISAdmin()
        {
            Adapters = new List<IGISAdapter>();
        }

        /// <summary>Register a GIS adapter.</summary>
        /// <param name="adapter"> Adapter to register. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Reg(IGISAdapter adapter)
        {
            lock (LockObj)
            {
                // Null and already registered adapters are ignored, so each adapter is in the list
                // at most once. Contains compares with Equals.
                if (adapter != null && !Adapters.Contains(adapter))
                {
                    Adapters.Add(adapter);
                    GISReadyEvent?.Invoke(adapter);
                }
            }
        }

        /// <summary>Unregister a GIS adapter.</summary>
        /// <param name="adapter"> Adapter to unregister. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnReg(IGISAdapter adapter)
        {
            lock (LockObj)
            {
                // Null is ignored. Removing an adapter that was never registered changes nothing
                // and raises no error or event.
                if (adapter != null && Adapters.Remove(adapter))
                    GISRemoveEvent?.Invoke(adapter);
            }
        }
    }
    #endregion
}
