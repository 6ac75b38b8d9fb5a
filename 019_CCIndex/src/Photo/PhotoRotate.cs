namespace CCIndex
{
    /// <summary>
    /// How a photo is turned upright from the heading of its POS record: a flight against the
    /// strip direction (heading between 90 and 270 degrees) turns it by 180 degrees (rv), and an
    /// east-west flight (heading 45 to 135 or 225 to 315) lays it across (hv).
    /// </summary>
    public class PhotoRotate
    {
        private readonly CameraSetting _mSetting;

        public PhotoRotate(CameraSetting setting, bool isMainIndex, bool jumpNoPos, double heading, out bool rv, out bool hv)
        {
            _mSetting = setting;
            double g = (heading % 360 + 360) % 360;
            rv = g > 90 && g < 270;
            hv = g % 180 > 45 && g % 180 < 135;
            Reverse = rv;
            // A photo outside the index, or of a run that passes over photos without POS, keeps
            // the first camera's frame.
            CurrentCamera = rv && !isMainIndex && !jumpNoPos ? "反" : "正";
        }

        /// <summary>
        /// 正 when the photo keeps the camera's frame, 反 when it is turned round.
        /// </summary>
        public string CurrentCamera { get; }

        public bool Reverse { get; }

        /// <summary>
        /// The record with the photo's attitude: the camera's mounting (LensFocus) and, as kappa,
        /// the heading plus 180 degrees for a turned photo, within 0 to 360.
        /// </summary>
        public static PosInfo GetPosThisPho(PosInfo pos, PhotoRotate rotate, int index)
        {
            pos.Omega = rotate._mSetting.LensFocusOmega;
            pos.Phi = rotate._mSetting.LensFocusPhi;
            pos.Kappa = ((pos.G + (rotate.CurrentCamera == "反" ? 180 : 0) + rotate._mSetting.LensFocusKappa) % 360 + 360) % 360;
            return pos;
        }
    }
}
