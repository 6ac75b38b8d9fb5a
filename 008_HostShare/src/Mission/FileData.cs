namespace HostShare.Mission
{
    /// <summary>
    /// Where the import dialog starts: the file imported last, none yet.
    /// </summary>
    public class FileData
    {
        public string i_Imports;
    }
}
