/*
 * Groups map points under one legend code, which is fixed when the line is built, while its point
 * list stays open for adding.
 */
using GMap.NET;
using System.Collections.Generic;

namespace PPKSolver
{
    public class PPKLine
    {
        private readonly int code;

        /// <summary>图例</summary>
        public int Code => code;

        /// <summary>特征点坐标点串</summary>
        public List<PointLatLng> Points { get; } = new List<PointLatLng>();

        public PPKLine(int code)
        {
            this.code = code;
        }
    }
}
