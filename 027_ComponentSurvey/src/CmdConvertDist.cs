using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 架次转换: the distance at which one sortie hands over to the next.
    /// </summary>
    [DataContract]
    public class CmdConvertDist : CmdDist
    {
        public CmdConvertDist()
        {
            Action = CmdAction.Conversion;
        }
    }
}
