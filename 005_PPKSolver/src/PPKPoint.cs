using System;

namespace PPKSolver
{
    public class PPKPoint
    {
        public double UtcTime = -1;//时间
        /// <summary>
        /// This field has no initializer, so an unset time stays DateTime.MinValue.
        /// </summary>
        public DateTime LocTime;//时间
        public double Height = -1;//高程
        public int Code;//编码
        public int Type;//解类型：1【固定解】东西南北-直接输出或者导入的数，0【浮动解】－需要解算后显示 
    }
}
