// Stand-in for the flight controller's setting board (its parameter console), which cannot be had
// here. Its requests come as pass-through data (DATA_AP) on channel 0x0D: the command name
// (0-ended), phase, section, kind and data; each answer is a status (0 done), a part flag and its
// values (uint32 each) or a part of a read. Its settings are the fields of up to 32 bits of the
// setting objects in the aircraft's object table, each travelling as an 8-byte record of field id
// and value. A call is answered with its vehicle type and its system option (1: settings may be
// written); chunks of section 0 set the fields of their records (records of fields it lacks are
// skipped), chunks of other sections are taken as they are, a call ending the data (stop mark)
// is answered with state 0 and the records taken since the last one, and a read sends its
// settings' records and their CRC16 in parts of up to 240 bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Share;
using Component.UObj;

namespace UAVSim
{
    public class SettingBoard
    {
        public const byte Channel = 0x0D;

        private const byte Values = 0, Chunk = 1, Read = 2, StopMark = 0x80, Ok = 0, Part = 1, Last = 0;
        private const int PartSize = 240;

        /// <summary>Its system option: settings may be written.</summary>
        private const uint SysOption = 1;

        private readonly UObjAdmin _mObjects;
        private List<uint> _mIds;
        private uint _mTaken;

        public SettingBoard(UObjAdmin objects) => _mObjects = objects;

        /// <summary>The field ids of its settings, in the order it reads them.</summary>
        private List<uint> Ids => _mIds ?? (_mIds = _mObjects.GetSettings()
            .Where(o => _mObjects.GetUObj(o.TypeId, o.InstId) == o)
            .SelectMany(o => o.Fields.Where(f => f.Size <= 4).Select(f => f.Id)).ToList());

        public IEnumerable<byte[]> Answer(byte[] request)
        {
            var at = Array.IndexOf(request, (byte)0) + 1;
            var section = request[at + 1];
            var kind = request[at + 2];
            var data = request.Skip(at + 3).ToArray();
            switch (kind & ~StopMark)
            {
                case Values when (kind & StopMark) != 0:
                    yield return Reply(0u, _mTaken);
                    _mTaken = 0;
                    break;
                case Values:
                    yield return Reply((uint)_mObjects.UavType, SysOption);
                    break;
                case Chunk when section == 0:
                    for (var i = 3 + data[2]; i + 8 <= data.Length; i += 8)
                    {
                        var id = BitConverter.ToUInt32(data, i);
                        if (!Ids.Contains(id)) continue;
                        _mObjects.SetValue(id, data, i + 4);
                        _mTaken++;
                    }
                    yield return Reply();
                    break;
                case Chunk:
                    yield return Reply();
                    break;
                case Read:
                    var records = Ids.SelectMany(id =>
                    {
                        var value = new byte[4];
                        _mObjects.GetValue(id, value, 0);
                        return BitConverter.GetBytes(id).Concat(value);
                    }).ToArray();
                    var bytes = records.Concat(BitConverter.GetBytes(CRC16.Calc(records, 0, records.Length))).ToArray();
                    for (var i = 0; i * PartSize < bytes.Length; i++)
                        yield return new[] { Ok, Part }.Concat(BitConverter.GetBytes((ushort)i)).Concat(bytes.Skip(i * PartSize).Take(PartSize)).ToArray();
                    yield return new[] { Ok, Last };
                    break;
            }
        }

        private static byte[] Reply(params uint[] values) => new[] { Ok, Last }.Concat(values.SelectMany(BitConverter.GetBytes)).ToArray();
    }
}
