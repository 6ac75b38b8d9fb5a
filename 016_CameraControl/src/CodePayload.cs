namespace CameraControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A piece of the pod's firmware (custom message 162): the index of its first chunk, the
    /// target, then up to 20 chunks of ChunkSize bytes, zero-padded to 240 bytes.
    /// </summary>
    public class CodePayload : IPayload
    {
        /// <summary>
        /// Bytes of firmware in one chunk; MainWindow sends 20 chunks per frame.
        /// </summary>
        public const int ChunkSize = 12;

        private const int DataByteSize = 20 * ChunkSize;

        /// <summary>
        /// Joins chunks into one payload for a single frame.
        /// </summary>
        public static CodePayload Instance { get; } = new CodePayload();

        public int Index { get; set; }

        public byte TargetSystem { get; set; }

        public byte TargetComponent { get; set; }

        public byte[] RawDataBytes { get; set; }

        /// <summary>
        /// One payload holding the chunks' bytes in order, addressed and indexed as the first one.
        /// </summary>
        public CodePayload CreateData(List<CodePayload> list)
        {
            return new CodePayload
            {
                Index = list[0].Index,
                TargetSystem = list[0].TargetSystem,
                TargetComponent = list[0].TargetComponent,
                RawDataBytes = list.SelectMany(p => p.RawDataBytes).ToArray(),
            };
        }

        public byte GetMaxByteSize() => 6 + DataByteSize;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Index = BitConverter.ToInt32(buffer, offset);
            this.TargetSystem = buffer[offset + 4];
            this.TargetComponent = buffer[offset + 5];
            this.RawDataBytes = buffer.CopyTo(offset + 6, DataByteSize);
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.Index).CopyTo(buffer, index);
            buffer[index + 4] = this.TargetSystem;
            buffer[index + 5] = this.TargetComponent;
            this.RawDataBytes.Resize(DataByteSize).CopyTo(buffer, index + 6);
            return 6 + DataByteSize;
        }
    }
}
