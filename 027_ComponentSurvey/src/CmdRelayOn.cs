/*
 * Relay command that switches the payload relay on: Relay always reads true, and it has no
 * position.
 */
using System.Runtime.Serialization;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 打开继电器
    /// </summary>
    [DataContract]
    public class CmdRelayOn : TaskCmd, ICmdRelay
    {
        public bool Relay => true;

        public CmdRelayOn() : base(0, CmdAction.OpenSignal, null)
        {
        }
    }
}
