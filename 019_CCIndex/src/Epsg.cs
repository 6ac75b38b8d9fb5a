namespace CCIndex
{
    /// <summary>
    /// 坐标系统编号
    /// </summary>
    public class Epsg
    {
        /// <summary>
        ///  EPSG代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 投影分带数
        /// </summary>
        public int Pcs { get; set; }

        /// <summary>
        /// The code as a number.
        /// </summary>
        public int Num { get => int.Parse(Code); set => Code = value.ToString(); }
    }
}
