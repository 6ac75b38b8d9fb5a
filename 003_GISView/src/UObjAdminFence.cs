using System;
using System.Linq;
using Component.UObj;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// Puts a fence into an aircraft's fence objects, which the link then writes: a circle into
    /// UObjCirclefence (1e-7 degree, m), a polygon into UObjPolyfence (up to six corners). A
    /// deleted circle is disabled, a deleted polygon keeps no corner. The aircraft's fence list
    /// (which UAVAdmin.FindById searches) gets or loses the fence under its FenceId.
    /// </summary>
    public static class UObjAdminFence
    {
        public static void ConfigFence(this UObjAdmin admin, FenceItem item, bool isDel = false)
        {
            var alt = (ushort)Math.Round(item.Altitude);
            if (item.Type == FenceItem.FenceType.Circle)
            {
                var circle = admin.GetUObj<UObjCirclefence>();
                if (!isDel)
                {
                    circle.Member.Lat = Deg(item.Points[0].Lat);
                    circle.Member.Lng = Deg(item.Points[0].Lng);
                    circle.Member.Alt = alt;
                    circle.Member.Radius = (ushort)Math.Round(item.Radius * 1000);
                    circle.Member.Inverted = item.TriggerAction;
                }
                circle.Member.Enabled = (byte)(isDel ? 0 : 1);
            }
            else
            {
                var c = new int[12];
                var n = isDel ? 0 : Math.Min(6, item.Points.Count);
                for (var i = 0; i < n; i++)
                {
                    c[2 * i] = Deg(item.Points[i].Lat);
                    c[2 * i + 1] = Deg(item.Points[i].Lng);
                }
                admin.GetUObj<UObjPolyfence>().Member = new UObjPolyfence.MemberVar
                {
                    P1Lat = c[0], P1Lng = c[1], P2Lat = c[2], P2Lng = c[3], P3Lat = c[4], P3Lng = c[5],
                    P4Lat = c[6], P4Lng = c[7], P5Lat = c[8], P5Lng = c[9], P6Lat = c[10], P6Lng = c[11],
                    Alt = alt,
                    Inverted = item.TriggerAction,
                    PtNum = (byte)n,
                };
            }

            var uav = new[] { UAVAdmin.CurUav }.Concat(UAVAdmin.UavList ?? Enumerable.Empty<Component.UAV.UAVItem>())
                .FirstOrDefault(u => u?.UObjAdmin == admin);
            if (uav == null) return;
            uav.PolyFence.FenceItems.RemoveAll(f => f.FenceName == item.FenceId);
            if (isDel) return;
            var fence = new Component.UAV.FenceItem
            {
                FenceName = item.FenceId,
                Radius = item.Type == FenceItem.FenceType.Circle ? (item.Radius * 1000).ToString() : null,
                MaxHgt = item.Altitude,
            };
            fence.PolyFenceVertList.AddRange(item.Points.Select(p => new Component.UAV.FencePos { Lat = p.Lat, Lng = p.Lng, Hgt = item.Altitude }));
            uav.PolyFence.FenceItems.Add(fence);
        }

        private static int Deg(double deg) => (int)Math.Round(deg * 1e7);
    }
}
