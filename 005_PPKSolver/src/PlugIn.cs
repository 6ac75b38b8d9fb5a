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
        /// The status bar view is created once, when this plug-in instance is constructed.
        /// </summary>
        public UserControl Ctrl { get; } = new StatusBarView();
        public bool NeedAdmin => true;
        public object Tag { get; set; }
        #endregion
    }
    #endregion ==============插件程序============== 
}
