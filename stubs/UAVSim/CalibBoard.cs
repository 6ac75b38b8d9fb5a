// Stand-in for the calibration board behind the aircraft's link box, which cannot be had here.
// Its packets come as pass-through data (DATA_AP) on channel 0x0C: code and payload in, code,
// result (0 done, 1 refused) and data out. It reports its raw battery voltages and power
// readings, keeps the battery calibrations and motor outputs it is sent, answers a power sampling
// with the readings it holds at its references, and checks acceptance targets against its
// readings (within 5%).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UAVSim
{
    public class CalibBoard
    {
        public const byte Channel = 0x0C;

        /// <summary>Raw voltage of the 16 battery channels.</summary>
        public ushort[] Raw { get; } = new ushort[16];

        /// <summary>Voltage and current of power channels 0 and 1: V0, I0, V1, I1.</summary>
        public float[] Readings { get; } = new float[4];

        /// <summary>Readings at the upper and at the lower reference, 8 each.</summary>
        public float[] UpperSamples { get; } = new float[8];
        public float[] LowerSamples { get; } = new float[8];

        /// <summary>Per battery channel: scale, raw and real voltage of its last calibration.</summary>
        public Dictionary<byte, int[]> Calibrations { get; } = new Dictionary<byte, int[]>();

        public float[] Motors { get; private set; } = new float[8];

        /// <summary>Code of the last sampling run started.</summary>
        public byte LastRun { get; private set; }

        public byte[] Answer(byte[] request)
        {
            var code = request[0];
            var reader = new BinaryReader(new MemoryStream(request, 1, request.Length - 1));
            var answer = new MemoryStream();
            var writer = new BinaryWriter(answer);
            writer.Write(code);
            writer.Write((byte)0);
            var aln = (code & 0xF0) == 0x10;
            switch (code & 0x0F)
            {
                case 0 when code == 0x20:
                    foreach (var raw in Raw) writer.Write(raw);
                    foreach (var value in Readings) writer.Write(value);
                    break;
                case 1: case 2: case 4: case 5: case 0xA:
                    LastRun = code;
                    break;
                case 3:
                    LastRun = code;
                    foreach (var value in UpperSamples.Concat(LowerSamples)) writer.Write(value);
                    break;
                case 6:
                    writer.Write(new[] { Near(Readings[0], reader.ReadSingle()), Near(Readings[3], reader.ReadSingle()) });
                    break;
                case 7:
                    var targets = Enumerable.Range(0, aln ? 4 : 2).Select(i => reader.ReadSingle()).ToArray();
                    writer.Write(targets.Select((t, i) => Near(i % 2 == 0 ? Readings[0] : Readings[3], t)).ToArray());
                    break;
                case 8:
                    Motors = Enumerable.Range(0, aln ? 4 : 8).Select(i => reader.ReadSingle()).ToArray();
                    writer.Write(Motors.Select(m => (byte)(m > 0 ? 1 : 0)).ToArray());
                    break;
                case 9:
                    var no = reader.ReadByte();
                    if (no >= (aln ? 16 : 12)) return new byte[] { code, 1 };
                    Calibrations[no] = new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() };
                    break;
                default:
                    return new byte[] { code, 1 };
            }
            return answer.ToArray();
        }

        private static byte Near(float reading, float target) => (byte)(Math.Abs(reading - target) <= Math.Abs(target) * 0.05 ? 1 : 0);
    }
}
