using Component.UAV;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The link of the selected aircraft: BlConnectState holds Ok while it is connected; it
    /// changes on the screen's thread.
    /// </summary>
    public static class Communicator
    {
        public static BindList<State> BlConnectState { get; } = new BindList<State>();

        static Communicator()
        {
            UAVAdmin.UavSelected += Watch;
            Watch(UAVAdmin.CurUav);
        }

        private static void Watch(UAVItem uav)
        {
            if (uav == null) return;
            uav.Property<bool>("Connected").Changed += (p, connected) =>
            {
                if (uav == UAVAdmin.CurUav)
                    System.Windows.Application.Current?.Dispatcher.BeginInvoke((System.Action)(() => SetState(connected)));
                return true;
            };
            SetState(uav.IsConnected);
        }

        private static void SetState(bool connected)
        {
            if (connected)
                BlConnectState.Add(State.Ok);
            else
                BlConnectState.Remove(State.Ok);
        }
    }
}
