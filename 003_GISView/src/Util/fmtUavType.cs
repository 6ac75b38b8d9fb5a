using Component.UObj;

namespace GISView.Util
{
    public static class fmtUavType
    {
        /// <summary>
        /// The name of an airframe as shown.
        /// </summary>
        public static string GetUAVTYPE(UAVTYPE type) => type.ToString();
    }
}
