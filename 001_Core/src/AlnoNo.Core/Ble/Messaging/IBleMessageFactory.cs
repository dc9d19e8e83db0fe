namespace AlnoNo.Core.Ble.Messaging
{
    public interface IBleMessageFactory
    {
        /// <summary>
        /// Creates the message for a command from its payload, or null for an unknown command.
        /// </summary>
        BleMessage Create(byte command, byte[] payload, int offset, int length, bool isError);
    }
}
