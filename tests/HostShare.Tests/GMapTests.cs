using System.Collections.Generic;
using System.Linq;
using GMap.NET;
using HostShare.GMap.MapTools;
using Xunit;

namespace HostShare.Tests
{
    public class GMapTests
    {
        [Fact]
        public void AnOutlineCrossingItselfIsFound()
        {
            var square = new List<PointLatLng> { new PointLatLng(30, 120), new PointLatLng(30, 120.01), new PointLatLng(30.01, 120.01), new PointLatLng(30.01, 120) };
            var bowTie = new List<PointLatLng> { new PointLatLng(30, 120), new PointLatLng(30.01, 120.01), new PointLatLng(30, 120.01), new PointLatLng(30.01, 120) };

            // BaseTool.IsSelfCross runs this on the points (BaseTool itself holds WPF fields).
            Assert.False(square.Select(p => p.Pos().UTM()).IsSelfCross());
            Assert.True(bowTie.Select(p => p.Pos().UTM()).IsSelfCross());
        }
    }
}
