/*
 * Declares two enums: ParaType, numbered 0 to 4 in declared order, and FlyCmdId, which gives each
 * command name an explicit integer code.
 */
namespace Component.Mission
{
	public enum ParaType
	{
		/// <summary>
		/// Empty has value 0, so a default or unset ParaType reads as Empty.
		/// </summary>
		Empty,
		Number,
		Pointer,
		RelPos,
		AbsPos
	}

	public enum FlyCmdId
	{
		CMD_TAKEOFF = 10,
		CMD_FLYTO = 11,
		CMD_TRANS = 12,
		CMD_CLIMB = 13,
		CMD_WAITCLIMB = 14,
		CMD_CIRCLE = 15,
		CMD_RTL = 16,
		CMD_LAND = 17,
		CMD_HOVER = 18,
		CMD_ALTKIND = 20,
		CMD_STARTPTN = 30,
		CMD_REPEAT = 31,
		CMD_RETURN = 32,
		CMD_DELAY = 33,
		CMD_WAITLT = 40,
		CMD_WAITGT = 41,
		CMD_WAITEQ = 42,
		CMD_WAITNE = 43,
		CMD_SKIPGT = 44,
		CMD_SKIPLT = 45,
		CMD_SKIPEQ = 46,
		CMD_SKIPNE = 47,
		CMD_LET = 48,
		CMD_SETSERVO = 60,
		CMD_CAMCTRL = 61,
		CMD_CHUTECTRL = 62,
		CMD_GPIOCTRL = 63,
		/// <summary>
		/// CMD_NULL is set to 0, so default(FlyCmdId) equals CMD_NULL even though it is declared
		/// last.
		/// </summary>
		CMD_NULL = 0
	}
}
