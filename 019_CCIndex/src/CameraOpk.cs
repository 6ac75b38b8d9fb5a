/*
 * Pairs a camera model name with its list of PhotoOpk entries.
 */
using System.Collections.Generic;

namespace CCIndex
{
    /// <summary>
    /// 相机类型与OPK对照表
    /// </summary>
    public class CameraOpk
    {
        public string CameraModel { get; set; }
        public List<PhotoOpk> Opk { get; set; }
    }
}
