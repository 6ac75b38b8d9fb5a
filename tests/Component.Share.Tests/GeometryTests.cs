using System;
using Component.Share;
using Xunit;

namespace Component.Share.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void FramesRotateBothWays()
        {
            // Yaw 90°: north in the earth frame is the body's -Y (to the left).
            var rpy = new[] { 0f, 0f, (float)(Math.PI / 2) };
            var bf = new float[3];
            Vector3D.EarthFrame2BodyFrame(rpy, new[] { 1f, 0f, 0f }, bf);
            Assert.Equal(0, bf[0], 5);
            Assert.Equal(-1, bf[1], 5);

            // A mixed attitude goes to the body frame and back unchanged.
            rpy = new[] { 0.3f, -0.5f, 2f };
            var ef = new[] { 1f, 2f, 3f };
            var back = new float[3];
            Vector3D.EarthFrame2BodyFrame(rpy, ef, bf);
            Vector3D.BodyFrame2EarthFrame(rpy, bf, back);
            for (int i = 0; i < 3; i++)
                Assert.Equal(ef[i], back[i], 4);

            // Roll 90°: the body's Y axis points down in the earth frame (NED).
            Vector3D.BodyFrame2EarthFrame(new[] { (float)(Math.PI / 2), 0f, 0f }, new[] { 0f, 1f, 0f }, back);
            Assert.Equal(1, back[2], 5);

            var v = new Vector3D(new Point3D { X = 1, Y = 2, Z = 3 }, new Point3D { X = 4, Y = 6, Z = 3 });
            Assert.Equal(new Vector3D(3, 4, 0), v);
        }

        [Fact]
        public void RotationCatalogueHoldsEveryEntry()
        {
            Assert.Equal(38, Rotation.Items.Length);
            Assert.Equal(180, Rotation.Items[12].Pitch);
            Assert.Equal(270, Rotation.Items[37].Yaw);
            Assert.All(Rotation.Items, r => Assert.False(string.IsNullOrEmpty(r.Name)));
        }
    }
}
