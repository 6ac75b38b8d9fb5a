namespace Component.GIS
{
    public class SRTM
    {
        /// <summary>Answer of an elevation look-up: Alt is in metres and valid only on Success.</summary>
        public class AltRsp
        {
            public ResultState ResultState { get; set; }
            public double Alt { get; set; }
        }
    }
}
