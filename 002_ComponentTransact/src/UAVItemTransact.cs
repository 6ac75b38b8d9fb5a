using Component.Transact;

namespace Component.UAV
{
    /// <summary>
    /// The factories of the transactions in Component.Transact, on the item they run on; begin
    /// the result with UAVItem.BeginTransact.
    /// </summary>
    public static class UAVItemTransact
    {
        /// <summary>
        /// Clears the armed aircraft on the ground for takeoff; it climbs to its own takeoff
        /// altitude (alt and speed are kept on the transaction, not sent).
        /// </summary>
        public static TransactTakeoff NewTransactTakeoff(this UAVItem aItem, float alt, float speed) =>
            new TransactTakeoff(aItem, alt, speed);

        /// <summary>
        /// Uploads the command frames of misFile (36 bytes each) as the mission and starts it. The
        /// link holds one mission, so misId is not sent.
        /// </summary>
        public static TransactSetMission NewTransactSetMission(this UAVItem aItem, byte misId, string misFile) =>
            new TransactSetMission(aItem, misFile);

        /// <summary>
        /// Downloads the mission into misDat (and Missions).
        /// </summary>
        public static TransactGetMission NewTransactGetMission(this UAVItem aItem) => new TransactGetMission(aItem);

        /// <summary>
        /// Writes the settings of a file (as NewTransactGetSetting saves them) and saves them to the
        /// flash.
        /// </summary>
        public static TransactSetSetting NewTransactSetSetting(this UAVItem aItem, string settingFile) =>
            new TransactSetSetting(aItem, settingFile);

        /// <summary>
        /// Guides the aircraft in flight to LatC/LngC (1e-7 degree) and AltC (cm above home), within
        /// RadiusC; AsType 0 stops guiding. The fields of the guide target are written in turn.
        /// </summary>
        public static TransactSetGuide NewTransactGUIDE(this UAVItem aItem, UsrCmd usrCmd)
        {
            var trans = new TransactSetGuide(aItem);
            trans.SetPara(usrCmd.LatC * 1e-7, usrCmd.LngC * 1e-7, usrCmd.AltC / 100.0, usrCmd.AsType == 0, usrCmd.RadiusC);
            return trans;
        }

        /// <summary>
        /// Reads the log list into Meta (and LogPool); name names the transaction.
        /// </summary>
        public static TransactGetLogMeta NewTransactReadLogMeta(this UAVItem aItem, string name) =>
            new TransactGetLogMeta(aItem, name);

        /// <summary>
        /// Reads the metadata of the log at meta.Addr again into LogPool (read it with
        /// LogPool.GetLogMeta(meta)); name names the transaction.
        /// </summary>
        public static TransactGetLogData NewTransactReadLogData(this UAVItem aItem, string name, LogMeta meta) =>
            new TransactGetLogData(aItem, name, meta);
    }
}
