using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// The mission's configuration the wizard shows.
    /// </summary>
    public static class MisGen
    {
        public static MisCfg MisCfg => new MisCfg(GL.UAV);
    }
}
