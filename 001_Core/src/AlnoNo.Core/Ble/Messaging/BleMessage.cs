/*
 * Base for typed messages: subclasses supply the command, error code and payload bytes that the
 * serializer frames, and set IsError themselves.
 */
namespace AlnoNo.Core.Ble.Messaging
{
    public abstract class BleMessage
    {

        public bool IsError { get; protected set; }

        public abstract byte ErrorCode { get; }
        public abstract byte Command { get; }

        public override string ToString()
        {
            return $"Command:{Command}, IsError:{IsError}, ErrorCode:{ErrorCode}";
        }

        public abstract byte[] GetPayload();

    }
}
