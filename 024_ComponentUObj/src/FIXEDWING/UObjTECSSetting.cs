using System.Linq;
using System.Runtime.InteropServices;
using Component.UObj.REMOTE_OPERATION;

using MultipleObj = global::Component.MObj.UObj.MultipleObj;
using MultipleObjItemVarialble = global::Component.MObj.UObj.MultipleObjItemVarialble;
using Component.Share;


//TECSSetting Uobj ---\\
namespace Component.UObj.FIXEDWING
{
    /// <summary>
    /// UID:0xa2 Length:54
    /// TimeConst Set:This constant specifies the filter time constant use to update the throttle demand by integrating the accel demand. It is not related to a physical filter time constant. Smaller values result in a higher respons
    ///  LandTimeConst Set:Higher values of LandTimeConst increase sensitivity to height, but reduce overall total energy regulation. Larger values of this parameter cause positive and negative changes in height at constant speed to be matched by opposite changes in airspeed demand. Smaller values of this parameter cause the airspeed demand to not be changed by height changes at constant total energy. To prevent over or under speeding land use a larger value during landing. 
    ///  LandDamp Set:A damping factor used to improve the speed control response during landing given that throttle is saturated for majority of that phase, the integral accumulator will be large and therefore it will take a while to return control back to total energy control. This factor reduces the integral accumulator by the set factor ever time update. A value of 0.001 gives good results on a Skywalker with stock motor. If you have a more powerful motor, with much more available energy or a well tuned rate controller you may prefer to use smaller values. You could try values between 0.001 and 0.0001.
    ///  RollComp Set:A factor used to compensate for altitude changes that occur as the aircraft tilts from the horizontal towards the vertical as it rolls This factor is multiplied by the absolute roll angle to get the altitude comensation. Try values from 0.0 to 1.0 but you may have to use an even larger value. An alternate way of performing this function is to limit the roll angle when large height errors exist. This option is not yet available in ArduPilot NOTE: This term cannot compensate for airspeed errors. The speed control loop will do this. Examining the DSpd and ASpd TECS logging messages will allow you to determine if you need to consider altering this factor. 
    ///  PitchDamp Set:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more speed changes results from pitch changes; increasing it makes a solution where more height changes result from pitch changes
    ///  ThrDamp Set:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more throttle changes results from pitch changes; increasing it makes a solution where more speed changes result from throttle changes
    ///  IGain Set:A factor which applies an integral error to pitch demand. Increasing the factor increases the ability of the speed control loop to recover quickly from transient excursions and to esstablish steady level flight when the speed has been incorrectly trimmed. An excessive error can generate large pitch demands that are clipped to the pitch angle limits, leading to a phenomenon called 'pilot induced oscillation'. The factor should be set such that full elevator deflection will be achieved within 5 seconds of the error crossing the threshold level specified by FBWB_ELEV_TIGHT_MIN in ArduPlane. 
    ///  SpdWeight Set:Cruise speed bias. Weighting factor balances between throttle being used for height or speed control. It should not be zero in normal operation,Normal range 0.5 to 2
    ///  VAccLimit Set:An upper limit on vertical acceleration. If this is too small then the airspeed will not be controlled if the aircraft hits maximum climb rate. Set this value to at least 50% more than the aircraft can achieve in level flight with some pitch up and full throttle. Making it too small can lead to poor height tracking.
    ///  MaxClimbRate Set:The maximum climb demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand but there is still excess energy while climbing.
    ///  MinSinkRate Set:The minimum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand, but there is still excess energy while descending.  The value should be 1.1 X the stall sp to allow the aircraft to 'trade' height for airspeed and maintain total energy on the glide slope.
    ///  MaxSinkRate Set:The maximum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. This parameter should be set at least 1% larger than the aircraft strutural limiit safe sink, preferably 2-5%. Note that this is a descent rate that may be achieved with zero elevator and throttle demand. If the limit is set too low the aircraft may be unable to meet the altitude commanded by the mission script.
    ///  HgtErrGain Set:The gain applied to height demand TECS loop
    ///  HgtDemGainFF Set:The gain applied to height demand feed forward loop
    /// </summary>
    public class UObjTECSSetting : UObjBase
    {
        /// <summary>
        /// Pack = 1 keeps the fields contiguous: TimeConst 0, LandTimeConst 2, then twelve 4-byte
        /// floats from LandDamp at 4 up to HgtDemGainFF at 48, ending at byte 52. Each float
        /// already lands on a multiple of 4, so packing changes no offset here. Any field inserted
        /// ahead of them would still shift every later offset by its own width. TimeConst and
        /// LandTimeConst are unsigned 16-bit, range 0 to 65535. The rest are single-precision
        /// floats and can hold fractions such as the 0.001 to 0.0001 suggested for LandDamp.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// TimeConst Set[R/W]:This constant specifies the filter time constant use to update the throttle demand by integrating the accel demand. It is not related to a physical filter time constant. Smaller values result in a higher respons
            /// </summary>
            public ushort TimeConst;
            /// <summary>
            /// LandTimeConst Set[R/W]:Higher values of LandTimeConst increase sensitivity to height, but reduce overall total energy regulation. Larger values of this parameter cause positive and negative changes in height at constant speed to be matched by opposite changes in airspeed demand. Smaller values of this parameter cause the airspeed demand to not be changed by height changes at constant total energy. To prevent over or under speeding land use a larger value during landing. 
            /// </summary>
            public ushort LandTimeConst;
            /// <summary>
            /// LandDamp Set[R/W]:A damping factor used to improve the speed control response during landing given that throttle is saturated for majority of that phase, the integral accumulator will be large and therefore it will take a while to return control back to total energy control. This factor reduces the integral accumulator by the set factor ever time update. A value of 0.001 gives good results on a Skywalker with stock motor. If you have a more powerful motor, with much more available energy or a well tuned rate controller you may prefer to use smaller values. You could try values between 0.001 and 0.0001.
            /// </summary>
            public float LandDamp;
            /// <summary>
            /// RollComp Set[R/W]:A factor used to compensate for altitude changes that occur as the aircraft tilts from the horizontal towards the vertical as it rolls This factor is multiplied by the absolute roll angle to get the altitude comensation. Try values from 0.0 to 1.0 but you may have to use an even larger value. An alternate way of performing this function is to limit the roll angle when large height errors exist. This option is not yet available in ArduPilot NOTE: This term cannot compensate for airspeed errors. The speed control loop will do this. Examining the DSpd and ASpd TECS logging messages will allow you to determine if you need to consider altering this factor. 
            /// </summary>
            public float RollComp;
            /// <summary>
            /// PitchDamp Set[R/W]:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more speed changes results from pitch changes; increasing it makes a solution where more height changes result from pitch changes
            /// </summary>
            public float PitchDamp;
            /// <summary>
            /// ThrDamp Set[R/W]:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more throttle changes results from pitch changes; increasing it makes a solution where more speed changes result from throttle changes
            /// </summary>
            public float ThrDamp;
            /// <summary>
            /// IGain Set[R/W]:A factor which applies an integral error to pitch demand. Increasing the factor increases the ability of the speed control loop to recover quickly from transient excursions and to esstablish steady level flight when the speed has been incorrectly trimmed. An excessive error can generate large pitch demands that are clipped to the pitch angle limits, leading to a phenomenon called 'pilot induced oscillation'. The factor should be set such that full elevator deflection will be achieved within 5 seconds of the error crossing the threshold level specified by FBWB_ELEV_TIGHT_MIN in ArduPlane. 
            /// </summary>
            public float IGain;
            /// <summary>
            /// SpdWeight Set[R/W]:Cruise speed bias. Weighting factor balances between throttle being used for height or speed control. It should not be zero in normal operation,Normal range 0.5 to 2
            /// </summary>
            public float SpdWeight;
            /// <summary>
            /// VAccLimit Set[R/W]:An upper limit on vertical acceleration. If this is too small then the airspeed will not be controlled if the aircraft hits maximum climb rate. Set this value to at least 50% more than the aircraft can achieve in level flight with some pitch up and full throttle. Making it too small can lead to poor height tracking.
            /// </summary>
            public float VAccLimit;
            /// <summary>
            /// MaxClimbRate Set[R/W]:The maximum climb demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand but there is still excess energy while climbing.
            /// </summary>
            public float MaxClimbRate;
            /// <summary>
            /// MinSinkRate Set[R/W]:The minimum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand, but there is still excess energy while descending.  The value should be 1.1 X the stall sp to allow the aircraft to 'trade' height for airspeed and maintain total energy on the glide slope.
            /// </summary>
            public float MinSinkRate;
            /// <summary>
            /// MaxSinkRate Set[R/W]:The maximum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. This parameter should be set at least 1% larger than the aircraft strutural limiit safe sink, preferably 2-5%. Note that this is a descent rate that may be achieved with zero elevator and throttle demand. If the limit is set too low the aircraft may be unable to meet the altitude commanded by the mission script.
            /// </summary>
            public float MaxSinkRate;
            /// <summary>
            /// HgtErrGain Set[R/W]:The gain applied to height demand TECS loop
            /// </summary>
            public float HgtErrGain;
            /// <summary>
            /// HgtDemGainFF Set[R/W]:The gain applied to height demand feed forward loop
            /// </summary>
            public float HgtDemGainFF;
        }
        /// <summary>
        /// Member is a struct held by value. Reading it into a local yields a copy, and writes to
        /// that copy do not reach this object.
        /// </summary>
        public MemberVar Member;
        /// <summary>
        /// Fills in UID 0xa2, the name, the joined description text, Length and one metadata entry
        /// per MemberVar field. COMMENTS joins the descriptions with " " while each description
        /// also starts with its own space, so the separators come out as double spaces.
        /// </summary>
        void InitMetaData()
        {
            base.INIT();
            base.UID = 0xa2;
            base.NAME = "TECSSetting";
            base.COMMENTS = "TimeConst Set:This constant specifies the filter time constant use to update the throttle demand by integrating the accel demand. It is not related to a physical filter time constant. Smaller values result in a higher respons" + " " + " LandTimeConst Set:Higher values of LandTimeConst increase sensitivity to height, but reduce overall total energy regulation. Larger values of this parameter cause positive and negative changes in height at constant speed to be matched by opposite changes in airspeed demand. Smaller values of this parameter cause the airspeed demand to not be changed by height changes at constant total energy. To prevent over or under speeding land use a larger value during landing. " + " " + " LandDamp Set:A damping factor used to improve the speed control response during landing given that throttle is saturated for majority of that phase, the integral accumulator will be large and therefore it will take a while to return control back to total energy control. This factor reduces the integral accumulator by the set factor ever time update. A value of 0.001 gives good results on a Skywalker with stock motor. If you have a more powerful motor, with much more available energy or a well tuned rate controller you may prefer to use smaller values. You could try values between 0.001 and 0.0001." + " " + " RollComp Set:A factor used to compensate for altitude changes that occur as the aircraft tilts from the horizontal towards the vertical as it rolls This factor is multiplied by the absolute roll angle to get the altitude comensation. Try values from 0.0 to 1.0 but you may have to use an even larger value. An alternate way of performing this function is to limit the roll angle when large height errors exist. This option is not yet available in ArduPilot NOTE: This term cannot compensate for airspeed errors. The speed control loop will do this. Examining the DSpd and ASpd TECS logging messages will allow you to determine if you need to consider altering this factor. " + " " + " PitchDamp Set:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more speed changes results from pitch changes; increasing it makes a solution where more height changes result from pitch changes" + " " + " ThrDamp Set:A factor which modifies the energy distribution response in order to achieve a 'synthetic airspeed sensor' Decreasing the factor makes to a solution where more throttle changes results from pitch changes; increasing it makes a solution where more speed changes result from throttle changes" + " " + " IGain Set:A factor which applies an integral error to pitch demand. Increasing the factor increases the ability of the speed control loop to recover quickly from transient excursions and to esstablish steady level flight when the speed has been incorrectly trimmed. An excessive error can generate large pitch demands that are clipped to the pitch angle limits, leading to a phenomenon called 'pilot induced oscillation'. The factor should be set such that full elevator deflection will be achieved within 5 seconds of the error crossing the threshold level specified by FBWB_ELEV_TIGHT_MIN in ArduPlane. " + " " + " SpdWeight Set:Cruise speed bias. Weighting factor balances between throttle being used for height or speed control. It should not be zero in normal operation,Normal range 0.5 to 2" + " " + " VAccLimit Set:An upper limit on vertical acceleration. If this is too small then the airspeed will not be controlled if the aircraft hits maximum climb rate. Set this value to at least 50% more than the aircraft can achieve in level flight with some pitch up and full throttle. Making it too small can lead to poor height tracking." + " " + " MaxClimbRate Set:The maximum climb demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand but there is still excess energy while climbing." + " " + " MinSinkRate Set:The minimum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. Raise this value if the aircraft is unable to meet the airspeed demand, but there is still excess energy while descending.  The value should be 1.1 X the stall sp to allow the aircraft to 'trade' height for airspeed and maintain total energy on the glide slope." + " " + " MaxSinkRate Set:The maximum sink rate demand that will be passed on to the inertial nav system for height trajectory generation. This parameter should be set at least 1% larger than the aircraft strutural limiit safe sink, preferably 2-5%. Note that this is a descent rate that may be achieved with zero elevator and throttle demand. If the limit is set too low the aircraft may be unable to meet the altitude commanded by the mission script." + " " + " HgtErrGain Set:The gain applied to height demand TECS loop" + " " + " HgtDemGainFF Set:The gain applied to height demand feed forward loop";
            // Length is written as a literal and is not checked against MemberVar here. The
            // OffsetOf call after it resolves TimeConst, the first field, to 0, and throws
            // ArgumentException if no field of that name exists.
            base.Length = ((ushort)(54));
            //Add Metadata
            base.OFFSET_BYT = ((int)(Marshal.OffsetOf(typeof(MemberVar), "TimeConst")));
            // The fourteen names follow the MemberVar field order. They are plain strings, so
            // renaming a field still compiles and these entries must be updated by hand.
            base.AddMetaData(new MultipleObj.VariableInfo(this, "TimeConst"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LandTimeConst"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "LandDamp"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "RollComp"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "PitchDamp"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "ThrDamp"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "IGain"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "SpdWeight"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "VAccLimit"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MaxClimbRate"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MinSinkRate"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MaxSinkRate"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "HgtErrGain"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "HgtDemGainFF"));
        }
        public UObjTECSSetting() : 
                base(typeof(UObjTECSSetting), typeof(MemberVar))
        {
            this.InitMetaData();
        }
        #region UObjBase特性实现 ---\\

        /// <summary>
        /// The member's Dimension bytes are fetched from newVal at startIndex, two for the ushort
        /// fields and four for the floats, and go to item.SetValue. Returns false when memId is
        /// unknown or GetBytes fails, and otherwise returns the item's result.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // A fresh transfer helper is built on each call with a null argument. Here it is used
            // only for GetBytes.
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }

            if ((transfer.GetBytes(newVal, startIndex, item.Dimension, out byte[] value)) == false)
            {
                return false;
            }
            return item.SetValue(value);
        }
        /// <summary>
        /// Copies one member's value into valBuf starting at startIndex. Every early exit returns 0
        /// without touching valBuf, and otherwise the count reported by transfer.SetValue is
        /// returned.
        /// </summary>
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            int dimension = item.Dimension;

            // A member reporting a Dimension of 0 or less is treated as unreadable.
            if (dimension <= 0)
            {
                return 0;
            }
            // With valBuf.Length 52, startIndex 50 and Dimension 4, only 2 bytes remain, so 0 is
            // returned. A startIndex beyond the end gives a negative remainder with the same
            // result, and a null valBuf throws on .Length.
            if ((valBuf.Length - startIndex) < dimension)
            {
                return 0;
            }
            byte[] value;
            if ((item.GetValue(out value)) == false)
            {
                return 0;
            }

            return transfer.SetValue(value, valBuf, startIndex);
        }
        /// <summary>
        /// Any object is accepted for newVal. Whether it suits the member is left to item.SetValue,
        /// whose result is ignored, so true signals only that memId was found.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }
            item.SetValue(newVal);

            return true;
        }
        /// <summary>
        /// On success valBuf is replaced with the member's value and Dimension is returned. An
        /// unknown memId or a failed read returns 0 and leaves valBuf as the caller set it.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            if (item.GetValue(out object value) == false)
            {
                return 0;
            }

            valBuf = value;

            return item.Dimension;
        }
        /// <summary>
        /// Returns true unconditionally after SetMembersValue. Exceptions from it are not caught
        /// here.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            base.SetMembersValue(uobj);
            return true;
        }
        #endregion
    }
}
//--- TECSSetting Uobj /// 
