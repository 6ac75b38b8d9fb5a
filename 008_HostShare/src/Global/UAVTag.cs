using System.Windows.Controls;

namespace HostShare.Global
{
    /// <summary>
    /// What an aircraft's mark carries: the aircraft, its glyph and its context menu.
    /// </summary>
    public class UAVTag
    {
        public string ID { get; set; }
        public RenderScheme RenderScheme { get; set; } = new RenderScheme();
        public ContextMenu ContextMenuRef { get; set; }
    }
}
