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
        /// Climb to alt (m above home) at speed.
        /// </summary>
        public static TransactTakeoff NewTransactTakeoff(this UAVItem aItem, float alt, float speed) =>
            new TransactTakeoff(aItem, alt, speed);

        /// <summary>
        /// Uploads the bytes of misFile as the mission. The link holds one mission, so misId is
        /// not sent.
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
        /// Guides to LatC/LngC (1e-7 degree), AltC (cm above home) and RadiusC (m), or ends the
        /// guide when AsType is 0.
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
        /// Reads the metadata of the log at meta.Addr again into LogPool; name names the
        /// transaction.
        /// </summary>
        public static TransactGetLogData NewTransactReadLogData(this UAVItem aItem, string name, LogMeta meta) =>
            new TransactGetLogData(aItem, name, meta);
    }
}
