using Component.UAV;

namespace SettingEditor
{
    /// <summary>
    /// The aircraft whose parameters the pages show and edit.
    /// </summary>
    public static class ConfigDockPage
    {
        public static UAVBase WorkingUAV { get; set; }
    }
}
