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
		/// None is 0, so a box closed from the title bar, with no button clicked, reads as None.
		/// </summary>
		None,
		Yes,
		No,
		Cancel,
		OK,
		/// <summary>
		/// 取消操作（MessageBoxSecond 的取消结果）
		/// </summary>
		操作失败
	}
}
