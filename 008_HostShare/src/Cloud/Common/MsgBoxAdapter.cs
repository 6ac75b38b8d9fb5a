/*
 * Shows success messages as InfoBox info boxes and errors as InfoBox error boxes.
 */
using HostShare.GUI;

namespace HostShare.Cloud.Common
{
    public static class MsgBoxAdapter
    {
        public static void ShowSuccessMessage(string msg)
        {
            InfoBox.Info(msg);
        }

        public static void ShowErrMessage(string msg)
        {
            InfoBox.Error(msg);
        }
    }
}
