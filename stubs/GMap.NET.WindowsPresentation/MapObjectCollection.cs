// Stand-in for GMap.NET.WindowsPresentation: the observable lists an overlay keeps its markers,
// routes and polygons in (List-style Find included, as the callers use it).
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GMap.NET.WindowsPresentation
{
    public class MapObjectCollection<T> : ObservableCollection<T>
    {
        /// <summary>The first item that matches, or the default when none does.</summary>
        public T Find(Predicate<T> match) => this.FirstOrDefault(item => match(item));
    }
}
