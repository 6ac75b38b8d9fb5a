using System.Collections.Generic;
using GMap.NET;

namespace Planner.MapTools
{
    public enum symMili
    {
        滑翔机垂,
    }

    public enum eDrawMode
    {
        多边形,
    }

    public enum eWorkPlanMode
    {
        规划,
    }

    /// <summary>
    /// An object drawn on the map (the tools' objKey): its name, sign, centre, way of drawing, the
    /// area it belongs to and its outline.
    /// </summary>
    public class Symbol
    {
        public Symbol(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public symMili Symb { get; set; }
        public PointLatLng Pos { get; set; }
        public eDrawMode drawMode { get; set; }
        public NormalSingle Owner { get; set; }
        public List<PointLatLng> Points { get; } = new List<PointLatLng>();
    }

    /// <summary>
    /// A survey area (测区): its own owner, numbered by Index, with its entry signs.
    /// </summary>
    public class NormalSingle : Symbol
    {
        public NormalSingle(string name) : base(name)
        {
            Owner = this;
        }

        public string Symbol => Name;
        public int Index { get; set; }
        public List<Symbol> enterLine = new List<Symbol>();
    }

    /// <summary> An obstacle boundary (障碍边界) and the points it was drawn with. </summary>
    public class ObstacleBoun : Symbol
    {
        public ObstacleBoun(string name) : base(name)
        {
        }

        public List<PointLatLng> drawPoints = new List<PointLatLng>();
    }

    /// <summary> A search boundary. </summary>
    public class SearchBoun : Symbol
    {
        public SearchBoun(string name) : base(name)
        {
        }
    }

    /// <summary> A no-fly area. </summary>
    public class NoFlySingle : Symbol
    {
        public NoFlySingle(string name) : base(name)
        {
        }
    }

    /// <summary> An area reconnoitred by one aircraft. </summary>
    public class arSingle : Symbol
    {
        public arSingle(string name) : base(name)
        {
        }
    }

    /// <summary> An area tracked once. </summary>
    public class trackOneArOnce : Symbol
    {
        public trackOneArOnce(string name) : base(name)
        {
        }
    }

    /// <summary> An area tracked on both sides. </summary>
    public class trackOneArTwice : Symbol
    {
        public trackOneArTwice(string name) : base(name)
        {
        }
    }

    /// <summary> Where an area is entered. </summary>
    public class enterLine : Symbol
    {
        public enterLine(string name) : base(name)
        {
        }
    }

    /// <summary> Where an area is left. </summary>
    public class outLine : Symbol
    {
        public outLine(string name) : base(name)
        {
        }
    }

    /// <summary> An obstacle's name and outline. </summary>
    public class BoundaryPair
    {
        public string name;
        public List<PointLatLng> poiList;
    }
}
