using Component.GIS;
using Component.TPLinkNS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace HostShare.UAV
{
    public class TlmAdmin
    {
        public string FilePath
		{
			get;
			private set;
		}

		public List<TlmRcrd> Data
		{
			get;
			private set;
		}

		public List<RcrdData> TraceData
		{
			get;
			private set;
		}

		public List<RcrdData> SnapData
		{
			get;
			private set;
		}

		public StringBuilder TlmTxt
		{
			get;
			private set;
		}

		public DateTime StartTime
		{
			get;
			private set;
		}

		public DateTime EndTime
		{
			get;
			private set;
		}

		public void Load(string path)
		{
			// The file name before its first dot must start with a yyyyMMddHHmmss token followed
			// by '_' parts; a name without a dot or with another first token throws.
			string[] pathParts = path.Split('\\');
			string fileName = pathParts[pathParts.Length - 1];
			string[] nameTokens = fileName.Substring(0, fileName.IndexOf('.')).Split('_');
			// Each Load replaces the lists, dropping earlier records.
			Data = new List<TlmRcrd>();
			TraceData = new List<RcrdData>();
			SnapData = new List<RcrdData>();
			StartTime = DateTime.ParseExact(nameTokens[0], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			foreach (Component.TPLinkNS.TlmRcrd tlmRcrd in TlmMod.Load(path))
			{
				// Skips two leading bytes and drops four from TlmLen, so TlmLen 20 yields 16 bytes
				// read from offset 2.
				string strMsg = Encoding.UTF8.GetString(tlmRcrd.Tlm, 2, tlmRcrd.TlmLen - 4);
				string[] fields;
				// Camera messages stay whole as one parameter; others split on commas with empty
				// fields dropped, which shifts later indexes.
				if (tlmRcrd.TlmType != Component.TPLinkNS.LinkDef.TlmType.TRC_CAMERA_MSG)
				{
					fields = strMsg.Split(new char[]
					{
						','
					}, StringSplitOptions.RemoveEmptyEntries);
				}
				else
				{
					fields = new []{ strMsg };
				}
				TlmRcrd rcrd = new TlmRcrd();
				rcrd.Params = new string[fields.Length];
				rcrd.TlmType = tlmRcrd.TlmType;
				rcrd.Value = StdTlmDef.Parse(tlmRcrd);
				rcrd.Utc = tlmRcrd.Utc;
				// Scales by 0.001, so 1500 becomes 1.5.
				rcrd.RealTime = 0.001 * tlmRcrd.Time;
				for (int j = 0; j < fields.Length; j++)
				{
					rcrd.Params[j] = fields[j].Trim();
				}
				Data.Add(rcrd);
			}
		}

		/// <summary>
		/// Loads the file and puts the cursor before its first record.
		/// </summary>
		public void LoadFile(string path)
		{
			Load(path);
			_mCursor = -1;
			CurrentTlm = null;
		}

		/// <summary>
		/// The record the cursor is on; null before the first step.
		/// </summary>
		public TlmRcrd CurrentTlm { get; private set; }

		/// <summary>
		/// Number of aircraft data records, the steps the cursor can stand on.
		/// </summary>
		public int MaxCount => Of(StdTlmDef.UavDataDef).Count;

		private int _mCursor = -1;

		/// <summary>
		/// Moves the cursor step records (back when negative) among the records of these types and
		/// returns the record it lands on. A step past either end moves nothing and returns null.
		/// </summary>
		public TlmRcrd StepTlm(LinkDef.TlmType[] def, int step)
		{
			var list = Of(def);
			var index = _mCursor + step;
			if (index < 0 || index >= list.Count)
				return null;
			_mCursor = index;
			return CurrentTlm = list[index];
		}

		/// <summary>
		/// Moves the cursor n records forward, stopping at the last one, and returns that record;
		/// null when no record is left.
		/// </summary>
		public TlmRcrd NextTlm(LinkDef.TlmType[] def, int n)
		{
			var list = Of(def);
			if (_mCursor >= list.Count - 1)
				return null;
			return StepTlm(def, Math.Min(n, list.Count - 1 - _mCursor));
		}

		/// <summary>
		/// The index-th record of these types, without moving the cursor; null when there is none.
		/// </summary>
		public TlmRcrd QueryTlm(LinkDef.TlmType[] def, int index)
		{
			var list = Of(def);
			return index >= 0 && index < list.Count ? list[index] : null;
		}

		/// <summary>
		/// The values of the first work status record (EStd0), a whole number as int and any other
		/// value as text; empty when the file holds none.
		/// </summary>
		public Dictionary<string, object> FirstStatus()
		{
			var status = new Dictionary<string, object>();
			var first = QueryTlm(new[] { LinkDef.TlmType.EStd0 }, 0);
			if (first == null)
				return status;
			foreach (var param in first.Params)
			{
				var i = param.IndexOf('=');
				if (i <= 0)
					continue;
				var value = param.Substring(i + 1);
				status[param.Substring(0, i)] = int.TryParse(value, out var number) ? (object)number : value;
			}
			return status;
		}

		private List<TlmRcrd> Of(LinkDef.TlmType[] def)
		{
			return Data == null ? new List<TlmRcrd>() : Data.Where(r => def.Contains(r.TlmType)).ToList();
		}

		/// <summary>
		/// Reads '_' tokens 2 to 4 of the first comma field; numbers parse with the current
		/// culture, and unparsable ones become 0.
		/// </summary>
		private static AbsPos ParseCamState(object strMsg)
		{
			AbsPos result = new AbsPos();
			string[] array = strMsg.ToString().Split(new char[]
			{
				','
			}, StringSplitOptions.RemoveEmptyEntries);
			string[] array2 = array[0].Split('_');
			double.TryParse(array2[2], out var result2);
			double.TryParse(array2[3], out var result3);
			double.TryParse(array2[4], out var result4);
			double.TryParse(array[2], out var result5);
			double.TryParse(array[3], out var result6);
			result.Alt = result2;
			result.Lat = result3;
			result.Lon = result4;
			result.Yaw = result5;
			result.Yaw = result6;
			return result;
		}
	}
}
