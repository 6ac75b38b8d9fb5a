using System;
using System.IO;

namespace GISView
{
    /// <summary>
    /// Where the data read from the aircraft's board is kept on this machine.
    /// </summary>
    public static class BoardDataCtrl
    {
        public static string BoardDataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BoardData") + @"\";
    }
}
