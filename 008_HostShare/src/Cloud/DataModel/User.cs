/*
 * Holds one cloud account as plain settable properties that Json.NET serializes; GetCaptcha posts
 * one with only mobile and havePassword set. havePassword, admin and disabled default to true, so
 * a new instance reports all three as true until they are overwritten.
 */
using System;

namespace HostShare.Cloud.DataModel
{
    public class User
    {
        public string _id { get; set; }
        public string mobile { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 该账号有没有设置上过面面密码
        /// </summary>
        public bool havePassword { get; set; } = true;
        public string[] roles { get; set; }
        public bool admin { get; set; } = true;
        public string token { get; set; }
        public string code { get; set; }
        public bool disabled { get; set; } = true;
        public DateTime? updateAt { get; set; }
        public DateTime? createAt { get; set; }
    }
}
