using System;

namespace HostShare.Cloud.DataModel
{
    /// <summary>
    /// 个人租户
    /// </summary>
    public class Auth
    {
        /// <summary>
        /// The four time stamps are nullable, so a null or missing value in the record stays null
        /// instead of becoming DateTime.MinValue. Each public property below reads and writes its
        /// field here unchanged.
        /// </summary>
        private DateTime? _checkAt;
        private DateTime? _expireAt;
        private DateTime? _updateAt;
        private DateTime? _createAt;

        /// <summary>
        /// 数据库覆盖
        /// </summary>
        public string _id { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string companyName { get; set; }
        /// <summary>
        /// 客户类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 产生唯一序列号
        /// </summary>
        public string sn { get; set; }
        /// <summary>
        /// 是否已校验
        /// </summary>
        public bool isChecked { get; set; }
        /// <summary>
        /// 校验人(管理员)
        /// </summary>
        public string checkUser { get; set; }
        /// <summary>
        /// 校验时间
        /// </summary>
        public DateTime? checkAt { get { return _checkAt; } set { _checkAt = value; } }
        /// <summary>
        /// 仅校验不过期
        /// </summary>
        public bool isAuthed { get; set; } = false;
        /// <summary>
        /// 授权码(管理员创建)
        /// </summary>
        public string authCode { get; set; }
        /// <summary>
        /// 授权码有效期时间后不可用
        /// </summary>
        public DateTime? expireAt { get { return _expireAt; } set { _expireAt = value; } }
        /// <summary>
        /// 创建人
        /// </summary>
        public string createUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? updateAt { get { return _updateAt; } set { _updateAt = value; } }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createAt { get { return _createAt; } set { _createAt = value; } }
    }
}
