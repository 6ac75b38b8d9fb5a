/*
 * Checks the MAVLink v2 framing helpers and the packet and payload classes against fixed frames.
 * It covers the X25 checksum, header field reads, CRC checks that mix in a per-message extra,
 * payload decoding (including payloads cut short), and encoding that drops trailing zero bytes.
 * Two theories use reflection to walk every payload and packet type in the assembly and round-trip
 * each one. Their case lists come from Types(), which also copes with types that cannot load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CameraControl;
using Xunit;

namespace CameraControl.Tests
{
    public class PacketV2Tests
    {
        // HEARTBEAT from system 1/1, sequence 42: quadrotor, ArduPilot, base mode 0x51, active.
        private static readonly byte[] HeartbeatFrame =
        {
            0xFD, 0x09, 0x00, 0x00, 0x2A, 0x01, 0x01, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x02, 0x03, 0x51, 0x04, 0x03, 0x13, 0x11,
        };

        // COMMAND_ACK from the pod (1/47): command 2003 accepted; the zero result byte is truncated.
        private static readonly byte[] TruncatedAckFrame =
        {
            0xFD, 0x02, 0x00, 0x00, 0x07, 0x01, 0x2F, 0x4D, 0x00, 0x00, 0xD3, 0x07, 0x22, 0xE9,
        };

        [Fact]
        public void X25CrcIsMcrf4xx()
        {
            // The ASCII check string "123456789", run from CrcSeed, must give 0x6F91, the
            // published check value of CRC-16/MCRF4XX.
            Assert.Equal(0x6F91, PacketV2Helper.X25Crc.Accumulate("123456789", PacketV2Helper.X25Crc.CrcSeed));
        }

        [Fact]
        public void KnownFrameDecodesAndBadCrcIsRejected()
        {
            var packet = new HeartbeatPacket();
            // The message id is read from the header, not from the packet object.
            Assert.Equal(0, PacketV2Helper.GetMessageId(HeartbeatFrame, 0));
            // A signature index equal to the frame length means no signature bytes follow the
            // checksum.
            Assert.Equal(HeartbeatFrame.Length, PacketV2Helper.GetSignatureStartIndex(HeartbeatFrame, 0));
            // VerifyCrc needs the message's own CRC extra, because the extra is folded into the
            // checksum after the frame bytes.
            Assert.True(PacketV2Helper.VerifyCrc(HeartbeatFrame, 0, packet.GetCrcEtra()));
            // The frame starts at index 0, so the fixed PaylodStartIndexInFrame offset is the
            // payload start. The size comes from the header's length byte.
            packet.DecodePayload(HeartbeatFrame, PacketV2Helper.PaylodStartIndexInFrame, PacketV2Helper.GetPayloadSize(HeartbeatFrame, 0));
            Assert.Equal(2, (int)packet.Payload.Type);
            Assert.Equal(0x51, (int)packet.Payload.BaseMode);
            Assert.Equal(3, packet.Payload.MavlinkVersion);

            var corrupt = (byte[])HeartbeatFrame.Clone();
            // Flipping one bit of a byte inside the payload must make the stored checksum fail.
            corrupt[14] ^= 0x01;
            Assert.False(PacketV2Helper.VerifyCrc(corrupt, 0, packet.GetCrcEtra()));
            // The same untouched bytes also fail under another message's CRC extra, so the extra
            // ties the checksum to the message type.
            Assert.False(PacketV2Helper.VerifyCrc(HeartbeatFrame, 0, new SysStatusPacket().GetCrcEtra()));
        }

        [Fact]
        public void TruncatedPayloadDecodesWithZeroTail()
        {
            // Two stray bytes come first, one of them a lone start marker, so every offset below
            // is 2 rather than 0.
            var stream = new byte[] { 0x55, 0xFD }.Concat(TruncatedAckFrame).ToArray();
            Assert.True(PacketV2Helper.VerifyCrc(stream, 2, CommandAckProtocol.CrcExtra));

            var ack = new CommandAckPacket();
            // GetPayloadSize returns the shortened length. DecodePayload therefore gets fewer
            // bytes than the full layout and must treat the missing bytes as zero.
            ack.DecodePayload(stream, 2 + CommandIntProtocol.HeaderLen, PacketV2Helper.GetPayloadSize(stream, 2));

            Assert.Equal(Mav2CommonEnum.MavCmd.MavCmdCustomCamRepair, ack.Command);
            // Accepted is expected here because the result byte that was cut off reads as zero.
            Assert.Equal(Mav2CommonEnum.MavResult.MavResultAccepted, ack.Result);
        }

        [Fact]
        public void AReusedPayloadCutShortKeepsNoOldBytes()
        {
            var battery = new BatteryStatusPayload();
            // Fills the full layout with 1, 2, 3, … so every field holds a nonzero value before
            // the shorter reads.
            var full = Enumerable.Range(1, battery.GetMaxByteSize()).Select(i => (byte)i).ToArray();
            battery.Deserialize(full, 0, full.Length);
            // Zero bytes at the end are not sent: cut inside the cells, then inside the id.
            battery.Deserialize(new byte[full.Length], 0, 20);
            // After the 20-byte read, every cell must be zero rather than keep the values from the
            // earlier full read.
            Assert.All(battery.CellVot, v => Assert.Equal(0, v));
            battery.Deserialize(full, 0, full.Length);
            // A second full read restores nonzero data, so the 45-byte cut really tests that the
            // id is cleared.
            battery.Deserialize(new byte[full.Length], 0, 45);
            Assert.All(battery.Id, b => Assert.Equal(0, b));
        }

        [Fact]
        public void EncoderDropsTrailingZerosAndSignsFrame()
        {
            // EncoderPayload returns the whole frame: header, payload and checksum.
            var frame = new CommandLongPacket().EncoderPayload(new CommandLongPayload
            {
                TargetSystem = 1,
                TargetComponent = 47,
                Command = Mav2CommonEnum.MavCmd.MavCmdCustomTakePhoto,
            });

            // The seven zero parameters stay, the zero confirmation byte is dropped.
            Assert.Equal(32, PacketV2Helper.GetPayloadSize(frame, 0));
            // The frame length is the fixed overhead plus the 32 kept payload bytes, with no
            // signature appended.
            Assert.Equal(PacketV2Helper.PacketV2FrameSize + 32, frame.Length);
            // The payload never set a source system, so 255 comes from the encoder.
            Assert.Equal(255, PacketV2Helper.GetSystemId(frame, 0));
            Assert.Equal(CommandLongPacket.PacketMessageId, PacketV2Helper.GetMessageId(frame, 0));
            // 152 is the CRC extra MAVLink gives COMMAND_LONG.
            Assert.True(PacketV2Helper.VerifyCrc(frame, 0, 152));
            Assert.False(PacketV2Helper.CheckSignaturePresent(frame, 0));

            var decoded = new CommandLongPacket();
            // Decoding the trimmed frame must restore the dropped confirmation byte as zero and
            // keep the fields that were set.
            decoded.DecodePayload(frame, PacketV2Helper.PaylodStartIndexInFrame, PacketV2Helper.GetPayloadSize(frame, 0));
            Assert.Equal(Mav2CommonEnum.MavCmd.MavCmdCustomTakePhoto, decoded.Payload.Command);
            Assert.Equal(47, decoded.Payload.TargetComponent);
        }

        // The program's WPF types do not load here; the payloads do.
        private static IEnumerable<Type> Types()
        {
            try
            {
                // GetTypes throws if any type in the assembly fails to load.
                return typeof(IPayload).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // The exception's Types array holds null in place of each type that failed, so
                // only the loaded ones are kept.
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// Cases are passed as type names, not Type objects, and sorted, which gives a stable,
        /// readable list of test cases.
        /// </summary>
        public static IEnumerable<object[]> PayloadTypes() =>
            Types()
                .Where(t => t.Name.EndsWith("Payload") && typeof(IPayload).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .OrderBy(t => t.Name)
                .Select(t => new object[] { t.Name });

        /// <summary>
        /// Every payload reads a full layout at an offset and writes back the same bytes, and
        /// Serialize returns how many it wrote.
        /// </summary>
        [Theory]
        [MemberData(nameof(PayloadTypes))]
        public void PayloadWritesBackWhatItReads(string name)
        {
            // Single also asserts that the name matches exactly one loaded type.
            var type = Types().Single(t => t.Name == name);
            var payload = (IPayload)Activator.CreateInstance(type);
            var size = payload.GetMaxByteSize();
            // The 10-byte lead-in checks that Deserialize honours its offset.
            var source = new byte[10 + size];
            for (var i = 0; i < size; i++)
            {
                // 1..62: no zero byte, and no float turns NaN.
                source[10 + i] = (byte)(1 + i * 7 % 62);
            }
            payload.Deserialize(source, 10, size);

            // 300 bytes past the offset leaves room for any MAVLink v2 payload, which is at most
            // 255 bytes.
            var written = new byte[10 + 300];
            var count = payload.Serialize(written, 10);

            // Serialize may trim trailing bytes, so the count can be below the full size but never
            // zero.
            Assert.InRange(count, 1, size);
            // Bytes the class does not keep: the unused command parameters, the data after count.
            var kept = name == nameof(CommandLongPayload) ? Enumerable.Range(28, 5)
                : name == nameof(SerialControlPayload) ? Enumerable.Range(0, 9)
                : Enumerable.Range(0, count);
            // Only the indices in kept are compared. The rest of the written buffer is not
            // checked.
            Assert.Equal(kept.Select(i => source[10 + i]), kept.Select(i => written[10 + i]));
        }

        /// <summary>
        /// Only concrete packet types whose direct base is PacketV2&lt;T&gt; are picked. T gives
        /// the payload type.
        /// </summary>
        public static IEnumerable<object[]> PacketTypes() =>
            Types()
                .Where(t => t.Name.EndsWith("Packet") && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(PacketV2<>))
                .OrderBy(t => t.Name)
                .Select(t => new object[] { t.Name });

        // CRC extras that were wrong in the packets, as the MAVLink spec gives them.
        private static readonly Dictionary<string, byte> SpecCrcExtras = new Dictionary<string, byte>
        {
            { nameof(Gps2RawPacket), 87 }, { nameof(PowerStatusPacket), 203 }, { nameof(SerialControlPacket), 220 },
            { nameof(Gps2RtkPacket), 226 }, { nameof(CameraSettingsPacket), 146 }, { nameof(StorageInformationPacket), 179 },
        };

        /// <summary>
        /// Every packet frames its payload under its own id and CRC extra (the spec's where listed above), and a new packet of the
        /// same type reads the payload back from that frame.
        /// </summary>
        [Theory]
        [MemberData(nameof(PacketTypes))]
        public void PacketFramesAndReadsItsPayload(string name)
        {
            var type = Types().Single(t => t.Name == name);
            // Local helpers call members by name, because the packet type is known only at run
            // time.
            object Call(object target, string method, params object[] args) => type.GetMethod(method).Invoke(target, args);
            object Get(object target, string property) => type.GetProperty(property).GetValue(target);
            var packet = Activator.CreateInstance(type);
            var payload = (IPayload)Activator.CreateInstance(type.BaseType.GetGenericArguments()[0]);
            // Uses the same nonzero pattern as the payload theory, this time with no offset.
            var bytes = Enumerable.Range(0, payload.GetMaxByteSize()).Select(i => (byte)(1 + i * 7 % 62)).ToArray();
            payload.Deserialize(bytes, 0, bytes.Length);
            var expected = new byte[300];
            // The reference bytes are what the payload itself writes, so the check does not depend
            // on any trimming rules.
            var count = payload.Serialize(expected, 0);

            var frame = (byte[])Call(packet, "EncoderPayload", payload);

            var messageId = (int)Get(packet, "MessageId");
            var id = type.GetField("PacketMessageId");
            // If the type declares a PacketMessageId constant, MessageId must equal it. Otherwise
            // the comparison is trivial.
            Assert.Equal(id == null ? messageId : (int)id.GetValue(null), messageId);
            Assert.Equal(messageId, PacketV2Helper.GetMessageId(frame, 0));
            Assert.False(string.IsNullOrEmpty((string)Get(packet, "Name")));
            // Uses the listed spec value where there is one, else the packet's own CRC extra.
            Assert.True(PacketV2Helper.VerifyCrc(frame, 0, SpecCrcExtras.TryGetValue(name, out var spec) ? spec : (byte)Call(packet, "GetCrcEtra")));
            var decoded = Activator.CreateInstance(type);
            // A fresh instance decodes the frame, so no state can carry over from encoding.
            Call(decoded, "DecodePayload", frame, PacketV2Helper.PaylodStartIndexInFrame, (int)PacketV2Helper.GetPayloadSize(frame, 0));
            var actual = new byte[300];
            Assert.Equal(count, ((IPayload)Get(decoded, "Payload")).Serialize(actual, 0));
            // The whole 300-byte buffers must match, zeros past the count included.
            Assert.Equal(expected, actual);
        }

        [Fact]
        public void RegistryNamesMatchPackets()
        {
            var registry = new Mav2Common();
            var packets = new Dictionary<int, (string Name, Type Payload)>
            {
                { 0, (new HeartbeatPacket().Name, typeof(HeartbeatPayload)) },
                { 1, (new SysStatusPacket().Name, typeof(SysStatusPayload)) },
                { 2, (new SystemTimePacket().Name, typeof(SystemTimePayload)) },
            };

            // The registry must list exactly message ids 0, 1 and 2, no more and no fewer.
            Assert.Equal(packets.Keys.OrderBy(k => k), registry.MessageIdToName.Keys.OrderBy(k => k));
            foreach (var id in packets.Keys)
            {
                Assert.Equal(packets[id].Name, registry.MessageIdToName[id]);
                // MessageIdToPayload holds payload type names as strings, hence the comparison
                // with Type.Name.
                Assert.Equal(packets[id].Payload.Name, registry.MessageIdToPayload[id]);
            }
        }
    }
}
