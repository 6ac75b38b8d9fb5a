namespace Component.Mission.IO
{
    /// <summary>
    /// The mission file of an aircraft: the mission, its number on the aircraft (-1: the one the
    /// aircraft holds), whether the file is kept, and the chain code of the link it goes over
    /// (UProtocol.NetCode.NULL_CHAINCODE: none).
    /// </summary>
    public class UAVMisFile : FlyMission
    {
        public UAVMisFile(int misId, bool keepFile, uint chainCode)
        {
            KeepFile = keepFile;
        }

        public override bool KeepFile { get; }
    }
}
