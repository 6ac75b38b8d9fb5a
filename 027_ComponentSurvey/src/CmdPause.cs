using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 暂停: the aircraft stops and waits.
    /// </summary>
    [DataContract]
    public class CmdPause : TaskCmd
    {
        public CmdPause() : base(0, CmdAction.Stay, null)
        {
        }
    }
}
