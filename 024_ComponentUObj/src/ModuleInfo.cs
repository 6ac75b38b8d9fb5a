/*
 * Exposes the BinLogEntry field names as a shared array, in the same order as BinLogEntry.StrMem.
 */
namespace Component.UObj
{
    public static class ModuleInfo
    {
        /// <summary>
        /// nameof keeps each field's own casing, so entries such as dRoll differ from the column
        /// names Load creates (DRoll); code matching these names against that table must allow for
        /// the raised first letter.
        /// </summary>
        public static string[] Names = new[]
        {
            nameof(BinLogEntry.AccX), nameof(BinLogEntry.AccY), nameof(BinLogEntry.AccZ),
            nameof(BinLogEntry.GyroX), nameof(BinLogEntry.GyroY), nameof(BinLogEntry.GyroZ),
            nameof(BinLogEntry.MagX), nameof(BinLogEntry.MagY), nameof(BinLogEntry.MagZ),
            nameof(BinLogEntry.Roll), nameof(BinLogEntry.Pitch), nameof(BinLogEntry.Yaw),
            nameof(BinLogEntry.Lng), nameof(BinLogEntry.Lat), nameof(BinLogEntry.Alt),
            nameof(BinLogEntry.AGL), nameof(BinLogEntry.BaroAlt), nameof(BinLogEntry.ASPD),
            nameof(BinLogEntry.VelN), nameof(BinLogEntry.VelE), nameof(BinLogEntry.VelD), nameof(BinLogEntry.SatCnt), nameof(BinLogEntry.GPSSta), nameof(BinLogEntry.HDOP),
            nameof(BinLogEntry.BAT1), nameof(BinLogEntry.BAT2),
            nameof(BinLogEntry.dRoll), nameof(BinLogEntry.dPitch), nameof(BinLogEntry.dYaw), nameof(BinLogEntry.dSpd),
            nameof(BinLogEntry.Ail), nameof(BinLogEntry.Ele), nameof(BinLogEntry.Rud), nameof(BinLogEntry.Thr)
        };

    }
}
