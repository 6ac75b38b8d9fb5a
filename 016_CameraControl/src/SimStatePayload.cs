/*
 * Copies SIM_STATE's 21 consecutive floats between a byte buffer and named properties, 4 bytes
 * each in host byte order, for 84 bytes. Both directions go through a 21-element array whose index
 * order is the wire order. Adding, removing or reordering a property therefore means changing the
 * same slot in Deserialize and in Serialize.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// SIM_STATE (108), 84 bytes: 21 floats in this order.
    /// </summary>
    public class SimStatePayload : IPayload
    {
        public float Q1 { get; set; }

        public float Q2 { get; set; }

        public float Q3 { get; set; }

        public float Q4 { get; set; }

        public float Roll { get; set; }

        public float Pitch { get; set; }

        public float Yaw { get; set; }

        public float Xacc { get; set; }

        public float Yacc { get; set; }

        public float Zacc { get; set; }

        public float Xgyro { get; set; }

        public float Ygyro { get; set; }

        public float Zgyro { get; set; }

        public float Lat { get; set; }

        public float Lon { get; set; }

        public float Alt { get; set; }

        public float StdDevHorz { get; set; }

        public float StdDevVert { get; set; }

        public float Vn { get; set; }

        public float Ve { get; set; }

        public float Vd { get; set; }

        public byte GetMaxByteSize() => 84;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // v[i] comes from offset 4i: Roll, at index 4, is read from bytes 16 to 19, and Vd, at
            // index 20, from bytes 80 to 83.
            var v = new float[21];
            for (var i = 0; i < v.Length; i++)
            {
                v[i] = BitConverter.ToSingle(buffer, offset + 4 * i);
            }
            this.Q1 = v[0]; this.Q2 = v[1]; this.Q3 = v[2]; this.Q4 = v[3];
            this.Roll = v[4]; this.Pitch = v[5]; this.Yaw = v[6];
            this.Xacc = v[7]; this.Yacc = v[8]; this.Zacc = v[9];
            this.Xgyro = v[10]; this.Ygyro = v[11]; this.Zgyro = v[12];
            this.Lat = v[13]; this.Lon = v[14]; this.Alt = v[15];
            this.StdDevHorz = v[16]; this.StdDevVert = v[17];
            this.Vn = v[18]; this.Ve = v[19]; this.Vd = v[20];
        }

        public int Serialize(byte[] buffer, int index)
        {
            // This array must list the properties in the same order as the assignments in
            // Deserialize, or a round trip would swap fields.
            var v = new[]
            {
                this.Q1, this.Q2, this.Q3, this.Q4, this.Roll, this.Pitch, this.Yaw,
                this.Xacc, this.Yacc, this.Zacc, this.Xgyro, this.Ygyro, this.Zgyro,
                this.Lat, this.Lon, this.Alt, this.StdDevHorz, this.StdDevVert, this.Vn, this.Ve, this.Vd,
            };
            for (var i = 0; i < v.Length; i++)
            {
                BitConverter.GetBytes(v[i]).CopyTo(buffer, index + 4 * i);
            }
            return 84;
        }
    }
}
