using HostShare.Cloud.Common;

namespace HostShare.Cloud
{
    /// <summary>
    /// 云服务接口地址
    /// </summary>
    public static class CloudConfig
    {
        public static string RestUrl => GeneralMethod.GetCloudUrl();

        /// <summary>
        /// 图片验证码
        /// </summary>
        public const string AuthCaptcha = "user/captcha";

        /// <summary>
        /// 用户注册
        /// </summary>
        public const string UserReg = "user/register";
    }
}
