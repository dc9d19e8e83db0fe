/*
 * Checks BleMessageSerializer framing with a minimal message type and factory: Serialize builds a
 * frame, BufferQueue collects the incoming bytes, and Deserialize takes out complete valid frames
 * while leaving a partial frame queued. RawMessage carries raw payload bytes, and
 * RawMessageFactory returns null for command 0x7F to stand for an unknown command.
 */
using System.Linq;
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.Components;
using Xunit;

namespace AlnoNo.Tests.Core
{
    public class BleFramingTests
    {
        private class RawMessage : BleMessage
        {
            private readonly byte[] _payload;

            public RawMessage(byte command, byte[] payload, bool isError = false)
            {
                Command = command;
                _payload = payload;
                IsError = isError;
            }

            /// <summary>
            /// For an error message the first payload byte is the error code.
            /// </summary>
            public override byte ErrorCode => IsError ? _payload[0] : (byte)0;
            public override byte Command { get; }
            public override byte[] GetPayload() => _payload;
        }

        private class RawMessageFactory : IBleMessageFactory
        {
            public BleMessage Create(byte command, byte[] payload, int offset, int length, bool isError)
            {
                // Copies the frame's slice out of the buffer, so the message keeps its own
                // payload.
                return command == 0x7F ? null : new RawMessage(command, payload.Skip(offset).Take(length).ToArray(), isError);
            }
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own serializer.
        /// </summary>
        private readonly BleMessageSerializer _serializer = new BleMessageSerializer(new TestLogManager(), new RawMessageFactory());

        [Fact]
        public void FrameArrivingInPartsIsReadOnceComplete()
        {
            var frame = _serializer.Serialize(new RawMessage(0x05, new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 0x01, 4, 4, 0x02, 0x05, 1, 2, 3 }, frame.Take(8));
            // The bytes from index 4 onward must sum to 0xA5 modulo 256, so the last byte closes
            // the checksum.
            Assert.Equal(0xA5, frame.Skip(4).Aggregate(0, (sum, b) => (sum + b) & 0xFF));

            var queue = new BufferQueue();
            // With only the first 6 bytes queued, nothing is returned and the bytes stay queued
            // for the next call.
            queue.Enqueue(frame, 0, 6);
            Assert.Empty(_serializer.Deserialize(queue));

            queue.Enqueue(frame, 6, frame.Length - 6);
            var message = Assert.Single(_serializer.Deserialize(queue));
            Assert.Equal(0x05, message.Command);
            Assert.Equal(new byte[] { 1, 2, 3 }, message.GetPayload());
            // The finished frame is removed from the queue.
            Assert.Equal(0, queue.Length);
        }

        [Fact]
        public void NoiseBadChecksumsAndUnknownCommandsAreSkipped()
        {
            var good = _serializer.Serialize(new RawMessage(0x02, new byte[] { 9 }));
            var corrupt = _serializer.Serialize(new RawMessage(0x02, new byte[] { 8 }));
            // Flips the first payload byte so that the checksum no longer matches.
            corrupt[5] ^= 0xFF;
            var unknown = _serializer.Serialize(new RawMessage(0x7F, new byte[] { 7 }));
            // A hand-built error frame whose last byte makes 0x83, 0x04 and itself sum to 0xA5;
            // 0x83 is expected back as command 0x03 with IsError set and error code 4.
            var error = new byte[] { 0x01, 2, 2, 0x02, 0x83, 0x04, (byte)(0xA5 - 0x83 - 0x04) };

            var queue = new BufferQueue();
            // Noise, the corrupt frame and the unknown command come first, so the serializer must
            // resynchronise before reaching the good frame and the error frame.
            foreach (var part in new[] { new byte[] { 0x55, 0x01 }, corrupt, unknown, good, error })
                queue.Enqueue(part, 0, part.Length);

            var messages = _serializer.Deserialize(queue).ToList();

            Assert.Equal(2, messages.Count);
            Assert.Equal(new byte[] { 9 }, messages[0].GetPayload());
            Assert.True(messages[1].IsError);
            Assert.Equal(0x03, messages[1].Command);
            Assert.Equal(4, messages[1].ErrorCode);
        }
    }
}
