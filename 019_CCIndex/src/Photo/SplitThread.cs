using System.Threading;

namespace CCIndex
{
    public static class SplitThread
    {
        /// <summary>
        /// The thread that refills the file lists; it is ended before the lists are shown anew.
        /// </summary>
        public static Thread ChangeFileList { get; set; } = new Thread(() => { });
    }
}
