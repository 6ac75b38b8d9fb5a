/*
 * Defines named orientations as roll, pitch and yaw triples and builds a fixed table of them once.
 * The static constructor fills Items with 38 entries. Each entry is made by the instance
 * constructor, which copies its four arguments straight into public fields without checking them.
 * Names come from GetRotationName called with a numeric key and cast to string, and the angles are
 * written as literals.
 */
namespace Component.Share
{
    public partial class Rotation
    {
        public string Name;
        public double Roll;
        public double Pitch;
        public double Yaw;

        /// <summary>
        /// Shared table of every preset, filled by the static constructor before any static member
        /// is first used or any instance is made. The array and the fields of its entries stay
        /// writable, so a change made by any caller is seen by all.
        /// </summary>
        public static Rotation[] Items;

        /// <summary>
        /// Stores the values as given, so an angle such as 360 or -90 is kept as it is and not
        /// wrapped into a range.
        /// </summary>
        public Rotation(string name, double roll, double pitch, double yaw)
        {
            Name = name;
            Roll = roll;
            Pitch = pitch;
            Yaw = yaw;
        }

        /// <summary>
        /// Yaw alone steps through all eight multiples of 45 from 0 to 315 in the first eight
        /// entries. Across the whole table, roll and pitch take only 0, 90, 180 or 270. Index 0 is
        /// the identity (0, 0, 0), and the last index, 37, is (90, 0, 270).
        /// </summary>
        static Rotation()
        {
            Items = new Rotation[]
            {
                new Rotation((string)GetRotationName(2552), 0, 0, 0),
                new Rotation((string)GetRotationName(2582), 0, 0, 45),
                new Rotation((string)GetRotationName(2616), 0, 0, 90),
                new Rotation((string)GetRotationName(2650), 0, 0, 135),
                new Rotation((string)GetRotationName(2686), 0, 0, 180),
                new Rotation((string)GetRotationName(2722), 0, 0, 225),
                new Rotation((string)GetRotationName(2758), 0, 0, 270),
                new Rotation((string)GetRotationName(2794), 0, 0, 315),
                new Rotation((string)GetRotationName(2830), 180, 0, 0),
                new Rotation((string)GetRotationName(2868), 180, 0, 45),
                new Rotation((string)GetRotationName(2920), 180, 0, 90),
                new Rotation((string)GetRotationName(2972), 180, 0, 135),
                new Rotation((string)GetRotationName(3026), 0, 180, 0),
                new Rotation((string)GetRotationName(3066), 180, 0, 225),
                new Rotation((string)GetRotationName(3120), 180, 0, 270),
                new Rotation((string)GetRotationName(3174), 180, 0, 315),
                new Rotation((string)GetRotationName(3228), 90, 0, 0),
                new Rotation((string)GetRotationName(3264), 90, 0, 45),
                new Rotation((string)GetRotationName(3314), 90, 0, 90),
                new Rotation((string)GetRotationName(3364), 90, 0, 135),
                new Rotation((string)GetRotationName(3416), 270, 0, 0),
                new Rotation((string)GetRotationName(3454), 270, 0, 45),
                new Rotation((string)GetRotationName(3506), 270, 0, 90),
                new Rotation((string)GetRotationName(3558), 270, 0, 135),
                new Rotation((string)GetRotationName(3612), 0, 90, 0),
                new Rotation((string)GetRotationName(3650), 0, 270, 0),
                new Rotation((string)GetRotationName(3690), 0, 180, 90),
                new Rotation((string)GetRotationName(3744), 0, 180, 270),
                new Rotation((string)GetRotationName(3800), 90, 90, 0),
                new Rotation((string)GetRotationName(3854), 180, 90, 0),
                new Rotation((string)GetRotationName(3910), 270, 90, 0),
                new Rotation((string)GetRotationName(3966), 90, 180, 0),
                new Rotation((string)GetRotationName(4022), 270, 180, 0),
                new Rotation((string)GetRotationName(4080), 90, 270, 0),
                new Rotation((string)GetRotationName(4136), 180, 270, 0),
                new Rotation((string)GetRotationName(4194), 270, 270, 0),
                new Rotation((string)GetRotationName(4252), 90, 180, 90),
                new Rotation((string)GetRotationName(4322), 90, 0, 270)
            };
        }
    }
}
