/*
 * Plain settable properties describing one aircraft; Type takes its values from the UObj
 * component's UAVTYPE enum.
 */
using Component.UObj;

namespace HostShare
{
    /// <summary>
    /// 一架无人机的配置：名称、机型、通讯方式、备注
    /// </summary>
    public class UAVConfig
    {
        public string Name { get; set; }
        public UAVTYPE Type { get; set; }
        public string ConnName { get; set; }
        public string Remarks { get; set; }
    }
}
