using Component.UAV;
using GISView.MapTools;
using GISView.Wizard;

namespace GISView
{
    /// <summary>
    /// What the screens reach through an aircraft: its camera, its speed registers, the value the
    /// speed page keeps before a write (QBaseCounter) and its route on the map (PropBag); held
    /// among the aircraft's named properties.
    /// </summary>
    public static class UAVItemExtension
    {
        extension(UAVItem uav)
        {
            public GimbalCam GimbalCam => uav.Property<GimbalCam>(nameof(GimbalCam)).Value ??= new GimbalCam(uav);

            public StatusLct StatusLct => uav.Property<StatusLct>(nameof(StatusLct)).Value ??= new StatusLct(uav);

            public PropBag PropBag => uav.Property<PropBag>(nameof(PropBag)).Value ??= new PropBag(uav);

            public uint QBaseCounter
            {
                get => uav.Property<uint>("QBaseCounter").Value;
                set => uav.Property<uint>("QBaseCounter").Value = value;
            }
        }
    }
}
