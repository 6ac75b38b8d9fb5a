using System.Collections.Generic;

namespace CCIndex
{
    public class CameraSetting
    {
        /// <summary>
        /// The constructor leaves every field at its default: numbers are zero, and CameraModel and
        /// Opk are null.
        /// </summary>
        public CameraSetting()
        {
        }

        public string CameraModel;
        public int IsCustom;
        public int CameraType;
        public double ZhengLen;
        public double ZhengWith;
        public double ZhengFoc;
        public double ZhengPix;
        public double CeLen;
        public double CeWith;
        public double CeFoc;
        public double CePix;
        /// <summary>
        /// This stays null until a caller assigns a list, because the constructor does not create
        /// one.
        /// </summary>
        public List<PhotoOpk> Opk;
        public int Selected;
    }
}
