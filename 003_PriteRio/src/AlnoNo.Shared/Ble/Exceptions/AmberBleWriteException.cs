/*
 * Signals a failed BLE write, carrying only a message.
 */
namespace AlnoNo.Ble.Exceptions
{
    public class AmberBleWriteException : AmberBleException
    {
        public AmberBleWriteException(string message) : base(message)
        {
        }
    }
}
