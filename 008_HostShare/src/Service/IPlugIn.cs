/*
 * Read-only title, logo, hot key, control and admin flag, plus a settable Tag object.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace HostShare.Service
{
	public interface IPlugIn
	{
		string Title { get; }

		BitmapImage Logo { get; }

		string HotKey { get; }

		UserControl Ctrl { get; }

		bool NeedAdmin { get; }

		object Tag { get; set; }
	}
}
