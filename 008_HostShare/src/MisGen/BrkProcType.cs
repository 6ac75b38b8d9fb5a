/*
 * Five values, Ignore through Custom, numbered 0 to 4 in order.
 */
namespace HostShare.MisGen
{
	public enum BrkProcType
	{
		Ignore,
		LineStart,
		LineEnd,
		BreakPoint,
		Custom
	}
}
