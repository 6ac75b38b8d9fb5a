/*
 * Static helpers for the cloud login flow. They build the service URL from the current ETC server
 * address, post JSON bodies to it and parse the reply as a ResponseResult, render an image captcha
 * as Base64, and keep the login mobile and token in registry values. The static user and token
 * fields are shared state: WriteUserInfo reads user, ReadToken fills token, and ClearToken blanks
 * the same registry keys that WriteUserInfo writes. ChangeLogin runs the post-switch sequence and
 * raises ChangeLoginEvent partway through. AesEncrypt and AesDecrypt share one Base64 layout of IV
 * followed by ciphertext.
 */
using HostShare.Cloud.DataModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace HostShare.Cloud.Common
{
    public static partial class GeneralMethod
    {
        private static readonly string _mAesKey = "<AES-KEY>";
        /// <summary>
        /// 当前登录用户及其令牌
        /// </summary>
        private static User user;
        /// <summary>
        /// Filled by ReadToken from the tokenID registry value, and an empty string when nothing
        /// was saved there.
        /// </summary>
        private static string token;
        /// <summary>
        /// Raised by ChangeLogin after the organization-change bus call and before the module
        /// check; the null-conditional call allows it to have no subscribers.
        /// </summary>
        public static event ChangeLoginHandle ChangeLoginEvent;
        /// <summary>
        /// 获取当前连接的Cloud的地址
        /// </summary>
        /// <returns></returns>
        public static string GetCloudUrl()
        {
            return string.Format(@"http://{0}:8080/Cloud", CommShare.CS.ETCServer.IpStr);
        }
        /// <summary>
        /// 获取图片验证码
        /// </summary>
        /// <returns>Base64位加密的图片验证码</returns>
        public static string GetImgCaptcha()
        {
            ValidCode validCode = new ValidCode(160, 50);
            Stream stream = validCode.CreateCheckCodeImage(RadomString.Instacnce.Create(ENStringType.Alphanumeric, 4));
            // The stream is a MemoryStream rewound to position 0, so its Length is the whole PNG
            // and a single Read fills the buffer.
            byte[] byts = new byte[stream.Length];
            lock (stream)
            {
                stream.Read(byts, 0, byts.Length);
                stream.Close();
            }

            return Convert.ToBase64String(byts);
        }
 
        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="code"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool GetCaptcha(string mobile,string code,string type)
        {
            // This local shadows the static user field, so the request leaves the login state
            // untouched; only mobile and havePassword=false are set, and every other property
            // keeps User's defaults.
            User user = new User() { mobile = mobile, havePassword = false };
            ResponseResult res = SendPost(GetCloudUrl() + "/user/code", user);
            return res.succeed;
        }

        /// <summary>
        /// 将登录信息写入本地缓存
        /// </summary>
        public static void WriteUserInfo()
        {
            // Requires the static user to be non-null; it writes the same MobileLogin and tokenID
            // keys that ReadToken reads and ClearToken blanks.
            BusinessInfo.Instance.SaveRegistryValue("MobileLogin", user.mobile, true);
            BusinessInfo.Instance.SaveRegistryValue("tokenID", user.token, true);
        }
       
        /// <summary>
        /// 读取Token
        /// 若信息存在，并且加密通道尚未建立，则用Token建立加密通道
        /// </summary>
        public static void ReadToken()
        {
            // An absent value loads as an empty string, which is then passed to contains, and
            // possibly to discerns, like any other token.
            token = BusinessInfo.Instance.LoadRegistryValue("tokenID", "", true);
            if (!KernelsIO.Cryptography.CryptographyClient.unitecpy.contains(token,  true))
            {
                KernelsIO.Cryptography.CryptographyClient.unitecpy.discerns(token,  true);
            }
        }
      
        /// <summary>
        /// 清除登录信息
        /// </summary>
        public static bool ClearToken()
        {
                // Empties MobileLogin, tokenID and MobilePassword and sets PwdLogin to 1; there is
                // no failure path, so the result is true in every case.
                BusinessInfo.Instance.SaveRegistryValue("MobileLogin", "", true);
                BusinessInfo.Instance.SaveRegistryValue("tokenID", "", true);
                BusinessInfo.Instance.SaveRegistryValue("PwdLogin", "1", true);
                BusinessInfo.Instance.SaveRegistryValue("MobilePassword", "", true);



            return true;
        }
      
        /// <summary>
        /// 以JSON提交到云服务，应答按 ResponseResult 解析
        /// </summary>
        public static ResponseResult SendPost(string url, object body)
        {
            using (var cli = new HttpClient())
            {
                // The call blocks on .Result for both the post and the body read. The HTTP status
                // code is not checked; only the body is parsed. A body that is not JSON throws
                // from DeserializeObject, and one that deserializes to null yields a default
                // ResponseResult.
                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                var resp = cli.PostAsync(url, content).Result;
                return JsonConvert.DeserializeObject<ResponseResult>(resp.Content.ReadAsStringAsync().Result) ?? new ResponseResult();
            }
        }

        public delegate void ChangeLoginHandle();
        /// <summary>
        /// 当切换账号时调用
        /// </summary>
        public static void ChangeLogin()
        {
            // The steps run in order inside one try: an exception at any step skips the rest,
            // including the event and the success message, and its text is shown as an error
            // instead.
            try
            {
                //安全艾达状态改变
                BusinessInfo.Instance.UAVControlVersion = false;
                //更新样式参数
                BusinessInfo.Instance.LoadSytle();
                //解绑超图账户
                BusinessInfo.Instance.SaveRegistryValue("SXIdServerToken", "", true);
                CommEventBus.EventBus.ORG_CHANGE(0, null);
                ChangeLoginEvent?.Invoke();
                BusinessInfo.Instance.VerificationModule("系统模块");
                //是否应当发送登录/订机请求
                if (MdfAuthFunction.ModuleRunEnvironment == MdfAuthFunction.ModuleRunningEnvironment.Field)
                {
                    if (MdfAuthFunction.VerificationModule("系统模块"))
                    {
                        MsgBoxAdapter.ShowSuccessMessage("登录成功！");
                       IMediatorSingleton.Instance.SendSubscribeEvent(SysDefine.ModuleMgr_FPeKbzzwHdmA);
                    }
                    else
                    {
                        MsgBoxAdapter.ShowSuccessMessage("登录成功！请及时订机。");
                    }

                 }
                else
                {
                    MsgBoxAdapter.ShowSuccessMessage("登录成功！");

                }
            }
            catch (Exception ex)
            {

                MsgBoxAdapter.ShowErrMessage(ex.Message);
            }
        }
        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="content">待加密的内容</param>
        /// <param name="aesKey">密钥秘钥</param>
        /// <returns></returns>
        private static string AesEncrypt(object content, object aesKey)
        {
            if (content == null) throw new ArgumentNullException("content");
            if (aesKey == null) throw new ArgumentNullException("aesKey");
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.Key = Encoding.UTF8.GetBytes(aesKey.ToString());
            // A fresh random IV per call makes equal inputs encrypt differently. The key's UTF-8
            // bytes must number 16, 24 or 32 for RijndaelManaged to accept them.
            byte[] iv = Encoding.UTF8.GetBytes(RadomString.Instacnce.Create(ENStringType.Alphanumeric, 16));
            rijndaelManaged.IV = iv;

            ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
            byte[] plain = Encoding.UTF8.GetBytes(content.ToString());
            byte[] data = cryptoTransform.TransformFinalBlock(plain, 0, plain.Length);
            // Example: 5 bytes of plaintext pad to one 16-byte block, so the 16-byte IV plus 16
            // bytes of ciphertext give 32 bytes, or 44 Base64 characters.
            return Convert.ToBase64String(iv.Concat(data).ToArray());
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="content">待解密的内容</param>
        /// <param name="aesKey">密钥</param>
        /// <returns></returns>
        private static string AesDecrypt(object content, object aesKey)
        {
            if (content == null) throw new ArgumentNullException("content");
            if (aesKey == null) throw new ArgumentNullException("aesKey");
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.Key = Encoding.UTF8.GetBytes(aesKey.ToString());
            byte[] cipher = Convert.FromBase64String(content.ToString());
            // The first 16 bytes are read as the IV, matching AesEncrypt's prefix; input shorter
            // than 16 bytes makes the count below negative, and the call throws.
            rijndaelManaged.IV = cipher.Take(16).ToArray();
            ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor();
            byte[] data = cryptoTransform.TransformFinalBlock(cipher, 16, cipher.Length - 16);
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }
    }
}
