namespace CCIndex
{
    /// <summary>
    /// 影像文件-OPK数据
    /// </summary>
    public class PhotoOpk
    {
        /// <summary>
        /// Angles start at 0 and PhotoName at null. No unit or range is enforced.
        /// </summary>
        private string photoName; //影像文件名标识
        private double omega; //影像文件omega
        private double phi; //影像文件phi
        private double kappa; //影像文件kappa

        public string PhotoName { get => photoName; set => photoName = value; }

        public double Omega { get => omega; set => omega = value; }

        public double Phi { get => phi; set => phi = value; }

        public double Kappa { get => kappa; set => kappa = value; }

        public PhotoOpk() { }
    }
}
