/*
 * Pairs a timestamp with an absolute position as one recorded sample.
 */
using Component.GIS;
using System;

namespace HostShare.UAV
{
    public class RcrdData
	{
		public DateTime Time
		{
			get;
			set;
		}

		public AbsPos Pos
		{
			get;
			set;
		}

		public RcrdData(DateTime time, AbsPos pos)
		{
			Time = time;
			Pos = pos;
		}
	}
}
