/*
 * Passes an event name from SendSubscribeEvent to every SubscribeEvent handler of the one shared
 * instance; with no handlers, nothing happens.
 */
using System;

namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 模块间订阅事件的中转
    /// </summary>
    public class IMediatorSingleton
    {
        public static IMediatorSingleton Instance { get; } = new IMediatorSingleton();

        public event Action<string> SubscribeEvent;

        public void SendSubscribeEvent(string eventName)
        {
            SubscribeEvent?.Invoke(eventName);
        }
    }
}
