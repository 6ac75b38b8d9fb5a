/*
 * Maps the autopilot's parameter keys to members of the battery and servo setting objects kept by
 * a UObjAdmin. Find parses the key, translates its last part through Members, gets the object
 * instance from the admin and resolves the member id. GetData and SetData read or write through
 * that member, and SetData first converts the value to the member's element type. Get and Set wrap
 * these two.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Component.UObj
{
    /// <summary>
    /// An admin's setting values by the autopilot's parameter names: "d_AD_CHAN.BATn_Gauge.x" are
    /// the members of battery setting n-1, "d_SERVO[i].x" those of servo setting i. A value is
    /// converted to the member's type on the way in.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Autopilot member names on the left, object member names on the right; a key whose last
        /// part is not listed throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> Members = new Dictionary<string, string>
        {
            { "type", "Type" }, { "fOffset", "Offset" }, { "fScale", "Scale" }, { "fWarningVoltage", "LowVolt" },
            { "nPortNumber", "PortNum" }, { "dwSMBIOSAddress", "SMBusAddr" }, { "wPID_AdcValue_Volt", "VoltADC" },
            { "wPID_AdcValue_Amp", "CurADC" }, { "wdMin", "Min" }, { "wdMax", "Max" }, { "wdNeutral", "Trim" }
        };

        private readonly UObjAdmin _mAdmin;

        internal ConfigData(UObjAdmin admin)
        {
            _mAdmin = admin;
        }

        public object GetData(string key)
        {
            var uobj = Find(key, out var memId);
            return uobj.Value(memId);
        }

        public void SetData(string key, object value)
        {
            var uobj = Find(key, out var memId);
            uobj.SetValue(memId, Convert.ChangeType(value, uobj.Member(memId).ElemType, CultureInfo.InvariantCulture));
        }

        public T Get<T>(string key) => (T)Convert.ChangeType(GetData(key), typeof(T), CultureInfo.InvariantCulture);

        public void Set(string key, object value) => SetData(key, value);

        private UObjBase Find(string key, out byte memId)
        {
            // For "d_AD_CHAN.BAT2_Gauge.fScale", group 1 is "2" and group 3 is "fScale", giving
            // member Scale of battery instance 1; for "d_SERVO[0].wdMax", group 2 is "0", giving
            // Max of servo instance 0.
            var match = Regex.Match(key, @"^(?:d_AD_CHAN\.BAT(\d+)_Gauge|d_SERVO\[(\d+)\])\.(\w+)$");
            if (!match.Success || !Members.TryGetValue(match.Groups[3].Value, out var member))
                throw new KeyNotFoundException(key);
            var uobj = match.Groups[1].Success
                ? _mAdmin.Instance(typeof(UObjBatSetting), int.Parse(match.Groups[1].Value) - 1)
                : _mAdmin.Instance(typeof(UObjServoSetting), int.Parse(match.Groups[2].Value));
            if (!uobj.Member(member, out memId)) throw new KeyNotFoundException(key);
            return uobj;
        }
    }
}
