using GMap.NET;
using GMap.NET.WindowsPresentation;
using System.Windows;

namespace HostShare.GMap.Markers
{
	/// <summary>
	/// A caption on a rectangle at a map position.
	/// </summary>
	public class GMarkerLab : GMapMarker
	{
		public GMarkerLab(PointLatLng pos, Size sz, string text) : base(pos)
		{
			Shape = new GMarkerLabElement(this, sz) { Text = text };
		}
	}
}
