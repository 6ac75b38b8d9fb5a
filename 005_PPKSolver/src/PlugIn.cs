using System.IO.Ports;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using HostShare.Service;
using QUADATIA.CoordLib;

namespace PPKSolver
{
    #region ==============插件程序============== 
    /// <summary>PPK处理程序插件</summary>
    public class PlugIn : IPlugIn
    {
        #region >>>属性
        public string Title => "PPK高精度处理";

        /// <summary>
        /// The resource at index 5 must be a BitmapImage, or this getter throws
        /// InvalidCastException.
        /// </summary>
        public BitmapImage Logo => (BitmapImage)ProjectApp.GetResources(5);
        public string HotKey => null;
        /// <summary>
        /// No panel: the host lists the plug-in under Tools and starts PPKSolver.exe from there. The
        /// status bar view is the program's own (MainWindow).
        /// </summary>
        public UserControl Ctrl => null;
        public bool NeedAdmin => true;
        public object Tag { get; set; }
        #endregion
    }
    #endregion ==============插件程序============== 
}
