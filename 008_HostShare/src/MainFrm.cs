/*
 * RaiseManagerConfigChanged fires ManagerConfigChanged for its subscribers and does nothing when
 * there are none.
 */
using System;

namespace HostShare
{
    public class MainFrm
    {
        public event Action ManagerConfigChanged;

        public void RaiseManagerConfigChanged()
        {
            ManagerConfigChanged?.Invoke();
        }
    }
}
