namespace GISView.Util
{
    public static class fmtScale
    {
        /// <summary>
        /// A map scale as shown, e.g. 2000 as "1:2000".
        /// </summary>
        public static string GetScale(int scale) => $"1:{scale}";
    }
}
