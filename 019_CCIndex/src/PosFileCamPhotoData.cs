/*
 * Carries a camera's photography measurements as nine independent doubles: three offsets of the
 * image plane P (Height, ZhengChang, ZhengKuan) and six values describing a protrusion on the Ce
 * face. Every value is only stored and returned by its property, with no computation or validation
 * here.
 */
namespace CCIndex
{
    /// <summary>
    /// 像机摄影数据
    /// </summary>
    public class PosFileCamPhotoData
    {
        private double height; //像面P在方位上的偏移 Height
        private double zhengChang; //像面P在主光方向上的偏移 ZhengChang
        private double zhengKuan; //像面P在方位上垂直主光方向上的偏移 ZhengKuan

        /// <summary>
        /// These six Ce values together describe one protrusion; the class never relates them, so
        /// any consistency between start, lengths and heights rests with the caller.
        /// </summary>
        private double cePosStartChang; //Ce面凸出物在方位上起始位置 CePosStartChang
        private double ceGao; //Ce面凸出物高度 CeGao
        private double ceDingChang; //Ce面凸出物在方位上长度 CeDingChang
        private double ceDiChang; //Ce面凸出物的上边长 CeDiChang
        private double ceGaoHou; //Ce面凸出物高度 CeGaoHou
        private double ceDiChangHou; //Ce面凸出物上边长 CeDiChangHou

        public double Height { get => height; set => height = value; }

        public double ZhengChang { get => zhengChang; set => zhengChang = value; }

        public double ZhengKuan { get => zhengKuan; set => zhengKuan = value; }

        public double CePosStartChang { get => cePosStartChang; set => cePosStartChang = value; }

        public double CeGao { get => ceGao; set => ceGao = value; }

        public double CeDingChang { get => ceDingChang; set => ceDingChang = value; }

        public double CeDiChang { get => ceDiChang; set => ceDiChang = value; }

        public double CeGaoHou { get => ceGaoHou; set => ceGaoHou = value; }

        public double CeDiChangHou { get => ceDiChangHou; set => ceDiChangHou = value; }

        /// <summary>
        /// Every measurement starts at 0.0 until set.
        /// </summary>
        public PosFileCamPhotoData() { }
    }
}
