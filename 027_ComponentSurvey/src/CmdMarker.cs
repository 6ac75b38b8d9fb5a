using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// The mark a jump looks for; 0 marks nothing.
    /// </summary>
    [DataContract]
    public class CmdMarker : TaskCmd
    {
        [DataMember]
        public int Marker { get; set; }
    }
}
