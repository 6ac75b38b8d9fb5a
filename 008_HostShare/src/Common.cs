/*
 * Holds the single MainFrm and applies configuration: it optionally saves HostConfig first, then
 * raises ConfigLoaded for its subscribers.
 */
using System;

namespace HostShare
{
    public static class Common
    {
        /// <summary>
        /// 主界面：配置改变时通知
        /// </summary>
        public static MainFrm MainFrm { get; } = new MainFrm();

        /// <summary>
        /// 配置改变后生效；save 为真时先把内存中的宿主配置存盘
        /// </summary>
        public static void LoadAllConfigFromMem(bool save)
        {
            if (save)
                HostConfig.Config.Save();
            ConfigLoaded?.Invoke();
        }

        public static event Action ConfigLoaded;
    }
}
