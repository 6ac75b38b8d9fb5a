using System.Windows;
using System.Windows.Controls;

namespace HostShare.GUI
{
	/// <summary>
	/// The values are numbered implicitly from 0 in declaration order, so reordering them changes
	/// any numeric value already stored or cast.
	/// </summary>
	public enum InfoBoxResult
	{
		/// <summary>
		/// Yes is 0, so an unassigned InfoBoxResult field reads as Yes rather than Cancel.
		/// </summary>
		Yes,
		No,
		Cancel
	}
}
