/*
 * Holds a mutable snapshot of UAV height, attitude angles and horizontal and vertical velocity as
 * plain get/set properties with no validation.
 */
namespace CameraControl
{
    public class UavStatue
    {
        /// <summary>
        /// Height is unsigned, so unlike the double fields below it cannot hold a negative value.
        /// </summary>
        private ulong height;
        private double yaw;
        private double roll;
        private double pitch;
        private double velocityHorizontal;
        private double velocityVertical;

        public ulong Height { get => height; set => height = value; }
        public double Yaw { get => yaw; set => yaw = value; }
        public double Roll { get => roll; set => roll = value; }
        public double Pitch { get => pitch; set => pitch = value; }
        public double VelocityHorizontal { get => velocityHorizontal; set => velocityHorizontal = value; }
        public double VelocityVertical { get => velocityVertical; set => velocityVertical = value; }
    }
}
