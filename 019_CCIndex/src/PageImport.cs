using System.Collections.Generic;

namespace CCIndex
{
    /// <summary>
    /// What the import steps gathered, handed to the photo step: POS records, POS files, route
    /// folders (and the faulty ones), the photo folder and the coordinate system.
    /// </summary>
    public class PageImport
    {
        public List<PosInfo> _mPosDataTable;
        public List<string> _mPosList;
        public List<string> _mHxList;
        public List<string> _mHxErrorList;
        public string _mFileList;
        public string EpsgNo;

        /// <summary>
        /// Set when a rename run starts over.
        /// </summary>
        public bool IsInit;
    }

    /// <summary>
    /// The settings the user chose, handed to the photo step.
    /// </summary>
    public class UserConfig
    {
        public CameraSetting CameraSetting;
    }
}
