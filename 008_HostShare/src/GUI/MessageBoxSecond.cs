/*
 * Maps a local button choice onto InfoBox calls and folds the answer into OK or 操作失败.
 */
namespace HostShare.GUI
{
    /// <summary>
    /// 确认框：确定返回 OK，取消或关闭返回 操作失败
    /// </summary>
    public static class MessageBoxSecond
    {
        public static InfoBoxResult Show(string text, string caption, MessageBoxButtonLocal buttons)
        {
            if (buttons == MessageBoxButtonLocal.OK)
            {
                InfoBox.Info(text, caption);
                return InfoBoxResult.OK;
            }

            // OKCancel is asked as a yes/no question; Yes becomes OK and any other answer becomes
            // 操作失败.
            return InfoBox.YesNo(text, caption) == InfoBoxResult.Yes ? InfoBoxResult.OK : InfoBoxResult.操作失败;
        }
    }
}
