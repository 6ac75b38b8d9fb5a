/*
 * Holds a mobile number with a code and an optional expiry as plain properties. The values are
 * stored as assigned, and the class never checks whether expireAt has passed.
 */
using System;

namespace HostShare.Cloud.DataModel
{
    public class Sms
    {
        private string __id;
        private string _mobile;
        private string _code;
        private DateTime? _expireAt;

        public string _id
        {
            get { return this.__id; }
            set { this.__id = value; }
        }

        public string mobile
        {
            get { return this._mobile; }
            set { this._mobile = value; }
        }

        public string code
        {
            get { return this._code; }
            set { this._code = value; }
        }
        public DateTime? expireAt
        {
            get { return this._expireAt; }
            set { this._expireAt = value; }
        }
    }
}
