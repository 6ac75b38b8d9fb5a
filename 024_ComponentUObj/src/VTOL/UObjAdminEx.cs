namespace Component.UObj.VTOL
{

    /////////////////////////////////////////////////////////////////////
    // UObj container for admin config information
    /////////////////////////////////////////////////////////////////////
    public class UObjAdminEx : UObjAdmin
    {
        /// <summary>
        /// After the base constructor has filled memList, this keeps a typed reference to each
        /// probe, setting and camera object.
        /// </summary>
        public UObjAdminEx(bool onlySetting) : base(onlySetting)
        {
            //////////////////////////////////////////////////////////////
            // Init member function - memory management
            //////////////////////////////////////////////////////////////
            int i = 0;
            // When a type occurs more than once, the last match wins. A type that is absent leaves
            // its field as the base class left it.
            for (; i < memList.Count; ++i)
            {
                if (memList[i] is UObj.UObjSysProbe)
                    MemberVar.ProbeInst = (UObj.UObjSysProbe)memList[i];
                else if (memList[i] is UObj.UObjExpSetting)
                    MemberVar.ExpSetting = (UObj.UObjExpSetting)memList[i];
                else if (memList[i] is UObj.UObjCamState)
                    MemberVar.CamState = (UObj.UObjCamState)memList[i];

            }
        }
    }
}
