/*
 * Turns a received command byte and payload slice into a typed response message. It dispatches on
 * the command to the matching response class's Parse. The payload buffer, offset and length, and
 * the error flag, are passed through unchanged, and each parser decides the length it accepts.
 */
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.Logging;

namespace AlnoNo.Ble.Messaging
{
    public class BleMessageFactory : IBleMessageFactory
    {
        private readonly ILogger _logger;

        public BleMessageFactory(ILogManager logManager)
        {
            _logger = logManager.GetLog();
        }

        public BleMessage Create(byte command, byte[] payload, int offset, int length, bool isError)
        {
            // Casting any byte to the enum succeeds. Unknown codes reach the switch as unnamed
            // values and fall through to the logging below.
            var messageCommand = (BleMessageCommand)command;
            switch (messageCommand)
            {
                case BleMessageCommand.GetExtra:
                    return GetExtraResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.SetExtra:
                    return SetExtraResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.GetTimeDate:
                    return GetTimeDateResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.SetTimeDate:
                    return SetTimeDateResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.GetStatus:
                    return GetStatusResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.SetStatus:
                    return SetStatusResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.RecvBinFile:
                    return RecvBinFileResponseMessage.Parse(payload, offset, length, isError);
                case BleMessageCommand.SendBinFile:
                    return SendBinFileResponseMessage.Parse(payload, offset, length, isError);
            }

            // Unknown commands are logged at info level and produce null, so callers must handle a
            // null message. FormatException from any parser is not caught here.
            _logger.Info("Unknown message command: {0}", messageCommand);
            return null;
        }
    }
}
