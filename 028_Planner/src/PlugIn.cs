using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using HostShare;
using HostShare.Service;
using Component.Share.Language;


namespace Planner
{
    /// <summary>
    /// 默认插件需公开这个类
    /// </summary>
    public class PlugIn : IPlugIn
    {
        #region 读取插件信息
        /// <summary>
        /// 插件的名称
        /// </summary>
        public string Title => TR.Str("Planner.Text");

        /// <summary>
        /// 插件的图标
        /// </summary>
        public BitmapImage Logo => HostShare.GUI.UIHelper.GetImageResource("Planner;component/Resources/logo.png");
        #endregion

        #region 系统集成

        /// <summary>
        /// 热键定义
        /// 格式:Ctrl+C  Alt+V  Shift+D  Alt+Shift+A  Ctrl+Shift+C等
        /// </summary>
        public string HotKey => "";

        /// <summary>
        /// None: the planner runs as its own program (Planner.exe, with its TaskPlanControl), which
        /// the host starts from its Tools menu.
        /// </summary>
        public UserControl Ctrl => null;

        /// <summary>
        /// 运行需要管理员权限
        /// True 需要 False不需要
        /// </summary>
        public bool NeedAdmin => true;

        /// <summary>
        /// 用户自定义数据
        /// 每个插件均可用于保存一个任意类型的对象
        /// 切换插件不会丢失
        /// </summary>
        public object Tag { get; set; }

        #endregion
    }
}
