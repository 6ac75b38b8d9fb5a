/*
 * Lists the button sets of an info box: OK, Yes/No or Yes/No/Cancel.
 */
namespace HostShare.GUI
{
	public enum InfoBoxButtons
	{
		OK,
		YesNo,
		YesNoCancel
	}
}
