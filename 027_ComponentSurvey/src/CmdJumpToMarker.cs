using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 跳转: goes on at the command that carries Marker.
    /// </summary>
    [DataContract]
    public class CmdJumpToMarker : TaskCmd
    {
        [DataMember]
        public int Marker { get; set; }

        public CmdJumpToMarker(int marker) : base(0, CmdAction.Jump, null)
        {
            Marker = marker;
        }
    }
}
