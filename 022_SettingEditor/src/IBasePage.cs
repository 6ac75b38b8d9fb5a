namespace SettingEditor
{
    /// <summary>
    /// A parameter page: RenderSetting shows the working UAV's values, UpdateSetting writes the
    /// edited ones back to it.
    /// </summary>
    public interface IBasePage
    {
        bool IsModified { get; set; }
        bool IsReadOnly { get; set; }
        bool IsRendering { get; set; }
        void RenderSetting();
        void UpdateSetting();
    }
}
