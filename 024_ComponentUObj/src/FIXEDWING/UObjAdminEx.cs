using System.Diagnostics.CodeAnalysis;
namespace Component.UObj.FIXEDWING
{
    public class UObjAdminEx : UObjAdmin
    {
        /// <summary>
        /// Passes onlySetting straight to the base constructor and adds nothing of its own.
        /// </summary>
        public UObjAdminEx(bool onlySetting)
            : base(onlySetting)
        {

        }
    }//end of class UObjAdminEx
}//end of namespace Component.UObj.FIXEDWING
