// Stand-in for GMap.NET.Core (GMap.NET.MapProviders.GMapProvider): a map source. The stand-in
// loads no tiles; a provider only carries its projection.
using GMap.NET.Projections;

namespace GMap.NET.MapProviders
{
    public class GMapProvider
    {
        public MercatorProjection Projection => MercatorProjection.Instance;
    }
}
