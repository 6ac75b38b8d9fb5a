namespace CCIndex
{
    /// <summary>
    /// Values the photo work shares: the camera set in use and the options of its pipeline.
    /// </summary>
    public static class Valuable
    {
        /// <summary>
        /// The name the POS file with attitude carries: the camera model.
        /// </summary>
        public static string CameraDesignation { get; set; } = "";

        /// <summary>
        /// The cameras' photos lie in one folder, so a photo's type follows its camera.
        /// </summary>
        public static bool IsSameDir { get; set; }

        /// <summary>
        /// Quarter turns (-rm) of the back camera's extra pass.
        /// </summary>
        public static int CameraOrder { get; set; } = 2;

        /// <summary>
        /// 1 mirrors (-hm) the back camera's photos in its extra pass.
        /// </summary>
        public static int PhotoRotateOption { get; set; }

        public static CameraSetting PageConfigureCamera { get; set; } = new CameraSetting();
    }
}
