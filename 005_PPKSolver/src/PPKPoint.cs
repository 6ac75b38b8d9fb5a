using System;

namespace PPKSolver
{
    /// <summary>One solved epoch; properties, so the detail grid shows them as columns.</summary>
    public class PPKPoint
    {
        public double UtcTime { get; set; } = -1;//时间
        /// <summary>
        /// This property has no initializer, so an unset time stays DateTime.MinValue.
        /// </summary>
        public DateTime LocTime { get; set; }//时间
        public double Height { get; set; } = -1;//高程
        public int Code { get; set; }//编码
        public int Type { get; set; }//解类型：1【固定解】东西南北-直接输出或者导入的数，0【浮动解】－需要解算后显示 
    }
}
