/*
 * Describes one drive row: its name, its optional volume label, and whether it can be chosen.
 */
namespace DataAssistant
{
    public class DiskInfo
    {
        public bool IsUser { get; set; } = true;

        public string DiskName { get; set; }

        public string DiskVolumeLabel { get; set; }
    }
}
