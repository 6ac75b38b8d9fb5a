using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 修正: lengthens (or with a negative ExtSpan shortens) the way to a command.
    /// </summary>
    [DataContract]
    public class CmdAmend : TaskCmd
    {
        public enum AmendType
        {
            Ext,        //外延
            Sortie,     //架次
        }

        [DataMember]
        public int ExtSpan { get; set; }

        [DataMember]
        public AmendType Type { get; set; }
    }
}
