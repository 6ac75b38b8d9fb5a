/*
 * Holds one firmware record as a bag of mutable values. Each public property reads and writes its
 * own private backing field with no validation, conversion or side effect, so any value, including
 * null or an empty string, is kept exactly as assigned. No property depends on another, so they
 * can be set in any order.
 */
using System;

namespace HostShare.Cloud.DataModel
{
    public class Firmware
    {
        /// <summary>
        /// The backing field has a double underscore because the public property it serves is
        /// itself named _id with one underscore.
        /// </summary>
        private string __id;
        private string _type;
        private string _model;
        private string _ver;
        private string _buildVer;
        private string _content;
        private string _url;
        private string _encoding;
        private string _mimetype;
        private string _filename;
        /// <summary>
        /// Unlike the string fields, size is a value type, so a new object reports 0 rather than
        /// null until it is assigned.
        /// </summary>
        private long _size;
        private string _md5;
        private string _createUser;
        private DateTime? _createAt;

        public string _id
        {
            get { return this.__id; }
            set { this.__id = value; }
        }

        public string type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public string model
        {
            get { return this._model; }
            set { this._model = value; }
        }

        public string ver
        {
            get { return this._ver; }
            set { this._ver = value; }
        }

        public string buildVer
        {
            get { return this._buildVer; }
            set { this._buildVer = value; }
        }

        /// <summary>
        /// Nothing here ties content, url, size or md5 to one another. A caller can set any mix of
        /// them, and the class keeps each as given.
        /// </summary>
        public string content
        {
            get { return this._content; }
            set { this._content = value; }
        }

        public string url
        {
            get { return this._url; }
            set { this._url = value; }
        }

        public string encoding
        {
            get { return this._encoding; }
            set { this._encoding = value; }
        }

        public string mimetype
        {
            get { return this._mimetype; }
            set { this._mimetype = value; }
        }

        public string filename
        {
            get { return this._filename; }
            set { this._filename = value; }
        }

        public long size
        {
            get { return this._size; }
            set { this._size = value; }
        }

        public string md5
        {
            get { return this._md5; }
            set { this._md5 = value; }
        }

        public string createUser
        {
            get { return this._createUser; }
            set { this._createUser = value; }
        }

        public DateTime? createAt
        {
            get { return this._createAt; }
            set { this._createAt = value; }
        }
    }

}
