using System;
using System.Collections.Generic;

namespace GISView
{
    /// <summary>
    /// How a guide point is made of a row's values (time, longitude, x, y); by default it is
    /// added to the list.
    /// </summary>
    public static class ComponentUtil
    {
        public static Action<List<GuidePoint>, DateTime, double, int, int> PlanTaskGPoint2 =
            (points, time, lon, x, y) => points.Add(new GuidePoint { Time = time, Lon = lon, X = x, Y = y });
    }
}
