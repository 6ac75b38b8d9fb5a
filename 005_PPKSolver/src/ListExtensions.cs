using System.Collections.Generic;

namespace PPKSolver
{
    public static class ListExtensions
    {
        /// <summary>Adds the item unless the list holds an equal one.</summary>
        public static void AddIfNotContains<T>(this List<T> list, T item)
        {
            if (!list.Contains(item))
                list.Add(item);
        }
    }
}
