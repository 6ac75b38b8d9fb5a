/*
 * Chooses the buttons for MessageBoxSecond: OK only or OK with Cancel.
 */
namespace HostShare.GUI
{
	public enum MessageBoxButtonLocal
	{
		OK,
		OKCancel
	}
}
