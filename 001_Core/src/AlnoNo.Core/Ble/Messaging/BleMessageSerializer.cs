/*
 * Frames BleMessages for the BLE link and recovers them from a byte queue. A frame is 0x01, the
 * length twice, 0x02, a control byte holding the command, the payload, and a checksum byte. The
 * checksum is chosen so that the control, payload and checksum bytes add up to 0xA5 modulo 256,
 * and the length counts the control byte plus payload. Serialize builds one frame. Deserialize
 * lazily yields each complete frame in the queue, consuming bytes only as the caller enumerates,
 * and the factory turns each frame into a typed message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlnoNo.Core.Components;
using AlnoNo.Core.InteropServices;
using AlnoNo.Core.Logging;

namespace AlnoNo.Core.Ble.Messaging
{
    public class BleMessageSerializer
    {
        /// <summary>
        /// Largest value of the length field, so a payload can hold at most 254 bytes.
        /// </summary>
        private const int MaxPayloadLength = 255;
        private const byte HeadStart = 0x01;
        private const byte HeadStop = 0x02;
        private const byte ChecksumResult = 0xA5;

        private static readonly int HeadLength = 4;
        private static readonly int BodyLength = 1;
        private static readonly int TailLength = 1;

        private readonly ILogger _logger;
        private readonly IBleMessageFactory _messageFactory;

        public BleMessageSerializer(ILogManager logManager, IBleMessageFactory messageFactory)
        {
            _logger = logManager.GetLog();
            _messageFactory = messageFactory;
        }

        /// <summary>
        /// Bad bytes are skipped one at a time until a valid head appears. An incomplete frame ends
        /// enumeration and stays queued for the next call.
        /// </summary>
        public IEnumerable<BleMessage> Deserialize(BufferQueue queue)
        {
            if (queue == null || queue.Length == 0)
                yield break;

            while (queue.Length >= HeadLength + BodyLength + TailLength)
            {
                // A one-byte length field caps a frame at 4 + 1 + 255 = 260 bytes, so this buffer
                // holds any whole frame.
                var cmdBuffer = new byte[384];

                var peekCount = queue.Peek(cmdBuffer, 0, cmdBuffer.Length);

                var len = cmdBuffer[1];
                var payloadLen = len - BodyLength;

                if (cmdBuffer[0] == HeadStart && len == cmdBuffer[2] && cmdBuffer[3] == HeadStop)
                {
                    var ctr = cmdBuffer[4];
                    // The command is read from the control byte at offset 0 with 7 bits, and the
                    // error flag at offset 7 with 1 bit.
                    var cmd = (byte) BitHelper.GetBits(ctr, 0, 7);
                    var isError = BitHelper.GetBits(ctr, 7, 1) != 0;

                    var headerLen = HeadLength + BodyLength;
                    // Requires the payload and checksum to be queued already, beyond the head and
                    // control byte.
                    if (peekCount - headerLen >= TailLength + payloadLen)
                    {
                        byte checksum = ctr;
                        // Byte addition wraps, so this is the sum modulo 256 of the control byte,
                        // the payload and the received checksum.
                        for (int i = headerLen; i < payloadLen + headerLen + TailLength; i++)
                        {
                            checksum += cmdBuffer[i];
                        }

                        if (checksum == ChecksumResult)
                        {
                            var message = _messageFactory.Create(cmd, cmdBuffer, headerLen, payloadLen, isError);
                            if (message != null)
                            {
                                // Removes exactly this frame: the head, the control byte plus
                                // payload counted by len, and the checksum.
                                queue.Clear(HeadLength + TailLength + len);

                                yield return message;
                            }
                            else
                            {
                                _logger.Debug($"Message with unknwon command '{cmd:X2}', checking more data ...");
                                // A rejected frame drops only its first byte, so a real frame
                                // starting inside it can still be found.
                                queue.Clear(1);
                            }
                        }
                        else
                        {
                            _logger.Debug($"Invalid checksum '{checksum:X2}', checking more data ...");
                            queue.Clear(1);
                        }
                    }
                    else
                    {
                        _logger.Info($"Waiting for more data for command '{cmd:X2}' ...");
                        yield break;
                    }
                }
                else
                {
                    _logger.Debug($"Invalid head, checking more data ...");
                    queue.Clear(1);
                }
            }
        }

        public byte[] Serialize(BleMessage message)
        {
            var payloadBytes = message.GetPayload();
            var len = payloadBytes?.Length ?? 0;
            // The length field counts the control byte as well as the payload; a null payload
            // gives 1 and a 6-byte frame.
            var muliByteLen = len + BodyLength;

            if (muliByteLen > MaxPayloadLength)
                throw new InvalidOperationException("Payload too big.");

            var data = new byte[HeadLength + TailLength + muliByteLen];
            var ind = 0;

            data[ind++] = HeadStart;
            data[ind++] = (byte)muliByteLen;
            data[ind++] = (byte)muliByteLen;
            data[ind++] = HeadStop;

            var ctr = (byte)BitHelper.SetBits(0, 0, 7, message.Command);
            // The error bit is always written as 0, so outgoing frames never carry the error flag.
            ctr = (byte) BitHelper.SetBits(ctr, 7, 1, 0);

            data[ind++] = ctr;

            byte checksum = ctr;

            if (payloadBytes != null)
            {
                Buffer.BlockCopy(payloadBytes, 0, data, ind, payloadBytes.Length);
                ind += payloadBytes.Length;
                foreach (var byteMulti in payloadBytes)
                    checksum += byteMulti;
            }

            // Example: command 0x05 with payload 10 sums to 0x15, so the checksum is 0xA5 - 0x15 =
            // 0x90 and the frame is 01 02 02 02 05 10 90.
            checksum = (byte)(ChecksumResult - checksum);
            data[ind] = checksum;

            return data;
        }
    }
}
