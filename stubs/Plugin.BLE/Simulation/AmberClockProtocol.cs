// Stand-in for Plugin.BLE (a device: plain stand-in): the Amber frame protocol as the simulated clocks
// speak it, written from the byte layout (not with the app's serializer). A packet on the send or receive
// characteristic is the identifier 0x01 followed by a frame:
//     01 len len 02 ctr payload chk
// len = payload length + 1; ctr bits 0..6 = command, bit 7 = error; (ctr + payload + chk) & 0xFF = 0xA5.
// Replies are notified in packets of at most 20 bytes (identifier + 19 frame bytes), as BLE notifications
// on the default MTU carry them.
using System;
using System.Collections.Generic;

namespace Plugin.BLE.Simulation
{
    internal static class AmberClockProtocol
    {
        public const byte PacketIdentifier = 0x01;
        public const int MaxNotificationLength = 20;

        public const byte SendBinFile = 0x01;
        public const byte RecvBinFile = 0x02;
        public const byte SetStatus = 0x03;
        public const byte GetStatus = 0x04;
        public const byte SetTimeDate = 0x05;
        public const byte GetTimeDate = 0x06;
        public const byte SetExtra = 0x07;
        public const byte GetExtra = 0x08;

        // The error byte of an error reply (bin-file replies carry the part number instead, see SimulatedClock).
        public const byte ErrorUnknownCommand = 0x01;
        public const byte ErrorInvalidLength = 0x02;
        public const byte ErrorInvalidChecksum = 0x03;
        public const byte ErrorInvalidFrame = 0x04;
        public const byte ErrorInvalidValue = 0x05;
        public const byte ErrorNotSupported = 0x06;

        private const byte HeadStart = 0x01;
        private const byte HeadStop = 0x02;
        private const byte ChecksumResult = 0xA5;
        private const byte ErrorBit = 0x80;
        private const int HeadLength = 4;

        /// <summary>
        /// Reads the frame of a written packet. On failure <paramref name="errorCode"/> tells why, and
        /// <paramref name="command"/> and <paramref name="payload"/> hold what could be read (0 and the bytes
        /// between ctr and the last byte).
        /// </summary>
        public static bool TryRead(byte[] packet, out byte command, out byte[] payload, out byte errorCode)
        {
            const int ctrIndex = 1 + HeadLength;

            command = packet.Length > ctrIndex ? (byte)(packet[ctrIndex] & ~ErrorBit) : (byte)0;
            payload = packet.Length > ctrIndex + 1 ? Slice(packet, ctrIndex + 1, packet.Length - ctrIndex - 2) : new byte[0];
            errorCode = 0;

            var len = packet.Length > 2 ? packet[2] : 0;
            if (packet.Length <= ctrIndex
                || packet[0] != PacketIdentifier
                || packet[1] != HeadStart
                || packet[3] != len
                || packet[4] != HeadStop
                || len < 1
                || packet.Length != 1 + HeadLength + len + 1
                || (packet[ctrIndex] & ErrorBit) != 0)
            {
                errorCode = ErrorInvalidFrame;
                return false;
            }

            var checksum = packet[ctrIndex];
            for (var i = ctrIndex + 1; i < packet.Length; i++)
            {
                checksum += packet[i];
            }

            if (checksum != ChecksumResult)
            {
                errorCode = ErrorInvalidChecksum;
                return false;
            }

            return true;
        }

        /// <summary>Builds a reply frame (without the packet identifier).</summary>
        public static byte[] Build(byte command, bool isError, byte[] payload)
        {
            var frame = new byte[HeadLength + 1 + payload.Length + 1];
            var ctr = (byte)((command & ~ErrorBit) | (isError ? ErrorBit : 0));

            frame[0] = HeadStart;
            frame[1] = (byte)(payload.Length + 1);
            frame[2] = (byte)(payload.Length + 1);
            frame[3] = HeadStop;
            frame[4] = ctr;
            Buffer.BlockCopy(payload, 0, frame, HeadLength + 1, payload.Length);

            var checksum = ctr;
            foreach (var b in payload)
            {
                checksum += b;
            }

            frame[frame.Length - 1] = (byte)(ChecksumResult - checksum);
            return frame;
        }

        /// <summary>Splits a reply frame into notification packets, each the identifier and up to 19 frame bytes.</summary>
        public static List<byte[]> ToNotifications(byte[] frame)
        {
            var packets = new List<byte[]>();
            const int chunkLength = MaxNotificationLength - 1;
            for (var offset = 0; offset < frame.Length; offset += chunkLength)
            {
                var count = Math.Min(chunkLength, frame.Length - offset);
                var packet = new byte[count + 1];
                packet[0] = PacketIdentifier;
                Buffer.BlockCopy(frame, offset, packet, 1, count);
                packets.Add(packet);
            }

            return packets;
        }

        private static byte[] Slice(byte[] bytes, int offset, int count)
        {
            var slice = new byte[Math.Max(0, count)];
            Buffer.BlockCopy(bytes, offset, slice, 0, slice.Length);
            return slice;
        }
    }
}
