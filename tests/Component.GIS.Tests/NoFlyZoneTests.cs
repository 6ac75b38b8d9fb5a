using System.Collections.Generic;
using Component.GIS;
using SilkMapCore;
using Xunit;

namespace Component.GIS.Tests
{
    public class NoFlyZoneTests
    {
        [Fact]
        public void PointsAndAreasHitCircleAndPolygonZones()
        {
            // The authorisation gate stays closed here, so Init loads no zone.
            NoFlyZoneAdmin.Init();
            Assert.Empty(NoFlyZoneAdmin.Zones);

            // Zones as the loaders behind the authorisation gate would list them.
            var circle = new NoFlyZone { Type = "2", Radius = 1000, LatLngs = { new ZonePoint { X = 116.4, Y = 39.9 } } };
            var square = new NoFlyZone
            {
                Type = "1",
                LatLngs =
                {
                    new ZonePoint { X = 117, Y = 40 }, new ZonePoint { X = 117.1, Y = 40 },
                    new ZonePoint { X = 117.1, Y = 40.1 }, new ZonePoint { X = 117, Y = 40.1 }
                }
            };
            NoFlyZoneAdmin.Zones.AddRange(new[] { circle, square });
            try
            {
                Assert.True(NoFlyZoneAdmin.IsInNoFlyZone(new AbsPos(116.405, 39.905)));   // ~700 m off the centre
                Assert.False(NoFlyZoneAdmin.IsInNoFlyZone(new AbsPos(116.42, 39.9)));     // ~1.7 km off
                Assert.True(NoFlyZoneAdmin.IsInNoFlyZone(new AbsPos(117.05, 40.05)));
                Assert.False(NoFlyZoneAdmin.IsInNoFlyZone(new AbsPos(117.15, 40.05)));

                // An area around the circle holds its centre though no corner lies in a zone.
                var area = new List<AbsPos> { new AbsPos(116.3, 39.8), new AbsPos(116.5, 39.8), new AbsPos(116.5, 40), new AbsPos(116.3, 40) };
                Assert.True(NoFlyZoneAdmin.IsInNoFlyZone(area, true));
                Assert.False(NoFlyZoneAdmin.IsInNoFlyZone(area));
            }
            finally
            {
                NoFlyZoneAdmin.Zones.Clear();
            }
        }
    }
}
