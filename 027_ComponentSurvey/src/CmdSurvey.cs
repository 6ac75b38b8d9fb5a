using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 作业开关: starts the survey work of Type; type 0 (None) stops it.
    /// </summary>
    [DataContract]
    public class CmdSurvey : TaskCmd
    {
        [DataMember]
        public StartType Type { get; set; }

        public CmdSurvey(int type) : base(0, CmdAction.CamerCtrl, null)
        {
            Type = (StartType)type;
        }
    }
}
