using System;

namespace Component.TPLinkNS
{
    /// <summary>
    /// A growing byte buffer; Data holds WPtr written bytes (and spare room after them).
    /// </summary>
    public class ByteArray
    {
        private byte[] _mData = new byte[32];

        public byte[] Data => _mData;

        public int WPtr { get; private set; }

        public void Add(byte b)
        {
            if (WPtr == _mData.Length) Array.Resize(ref _mData, _mData.Length * 2);
            _mData[WPtr++] = b;
        }
    }
}
