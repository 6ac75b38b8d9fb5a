namespace Component.UObj.VTOL
{

    /////////////////////////////////////////////////////////////////////
    // UObj container for admin config information
    /////////////////////////////////////////////////////////////////////
    public class UObjAdminEx : UObjAdmin
    {
        /// <summary>
        /// After the base constructor has filled ObjList, this keeps a typed reference to each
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
            for (; i < ObjList.Count; ++i)
            {
                if (ObjList[i] is UObj.UObjSysProbe)
                    MemberVar.ProbeInst = (UObj.UObjSysProbe)ObjList[i];
                else if (ObjList[i] is UObj.UObjExpSetting)
                    MemberVar.ExpSetting = (UObj.UObjExpSetting)ObjList[i];
                else if (ObjList[i] is UObj.UObjCamState)
                    MemberVar.CamState = (UObj.UObjCamState)ObjList[i];

            }
        }
    }
}
