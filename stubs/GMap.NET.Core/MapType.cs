// Stand-in for GMap.NET.Core (GMap.NET.MapType): the map kinds. The project only names the type
// (an alias in HostShare BaseTool.cs) and uses no value, and the stand-in loads no tiles.
namespace GMap.NET
{
    public enum MapType
    {
    }
}
