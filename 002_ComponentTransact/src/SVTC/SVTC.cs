using System;

namespace CEMENTSVTC
{
    /// <summary>
    /// The buffer of a transfer cut into chunks of at most one MTU: blank, so that its chunks tell
    /// the aircraft how long each part of its copy is to be (TransactGetMission).
    /// </summary>
    public class SVTC : IDisposable
    {
        private readonly int _mMtu;
        private byte[] _mBuffer;

        public SVTC(int mtu, ushort length)
        {
            _mMtu = mtu;
            _mBuffer = new byte[length];
        }

        /// <summary>
        /// The len bytes from offset; a chunk is no longer than one MTU.
        /// </summary>
        public byte[] GetDatas(uint offset, uint len)
        {
            if (len > _mMtu) throw new ArgumentOutOfRangeException(nameof(len));
            var data = new byte[len];
            Buffer.BlockCopy(_mBuffer, (int)offset, data, 0, (int)len);
            return data;
        }

        public void Dispose() => _mBuffer = null;
    }
}
