/*
 * A cloud reply that only carries whether the call succeeded.
 */
namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 云服务应答
    /// </summary>
    public class ResponseResult
    {
        public bool succeed { get; set; }
    }
}
