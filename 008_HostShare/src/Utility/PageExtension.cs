using System.Windows;
using HostShare.GUI;

namespace HostShare.Utility
{
    public static class PageExtension
    {
        /// <summary>
        /// Shows a message to the user of a page.
        /// </summary>
        public static void Po(this FrameworkElement owner, string text)
        {
            InfoBox.Info(text);
        }

        /// <summary>
        /// 提示框：确定，ShowDialog 返回 Yes
        /// </summary>
        public static InfoBox Inf(this FrameworkElement owner, string text)
        {
            return owner.Inf("提示", text);
        }
    }
}
