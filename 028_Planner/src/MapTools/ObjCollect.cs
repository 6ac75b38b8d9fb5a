using System;
using System.Collections.Generic;
using GMap.NET;

namespace Planner.MapTools
{
    /// <summary>
    /// The points drawn for each object on the map, shared by all tools. Storing a whole outline
    /// under an object is told through Stored.
    /// </summary>
    public class ObjCollect : Dictionary<Symbol, List<PointLatLng>>
    {
        public static ObjCollect Instance { get; } = new ObjCollect();

        public event Action<Symbol, List<PointLatLng>> Stored;

        public new List<PointLatLng> this[Symbol key]
        {
            get => base[key];
            set
            {
                base[key] = value;
                Stored?.Invoke(key, value);
            }
        }
    }
}
