using System.Windows.Media;
using Component.UAV;

namespace GISView
{
    /// <summary>
    /// A log of the aircraft as a list row shows it; SaveName is the name its file is saved
    /// under.
    /// </summary>
    public class UAVItemRender
    {
        public static readonly Brush Foreground = Brushes.Cyan;

        public static readonly FontFamily FontDigital = new FontFamily("Consolas");

        public UAVItemRender(LogMeta meta)
        {
            Meta = meta;
        }

        public LogMeta Meta { get; }

        public string SaveName => Meta.Name;

        public override string ToString() => Meta.Protect ? Meta.Name + " *" : Meta.Name;
    }
}
