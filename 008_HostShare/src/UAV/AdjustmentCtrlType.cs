/*
 * Seven values numbered 0 to 6; each later name is an alias sharing a number, so South equals
 * CtrlSourth (2).
 */
namespace HostShare.UAV
{
	public enum AdjustmentCtrlType
	{
		Default,
		CtrlNorth,
		CtrlSourth,
		CtrlEast,
		CtrlWest,
		CtrlUp,
		CtrlDown,
		Idle = Default,
		North = CtrlNorth,
		South = CtrlSourth,
		East = CtrlEast,
		West = CtrlWest,
		Up = CtrlUp,
		Down = CtrlDown
	}
}
