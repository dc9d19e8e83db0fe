namespace AlnoNo.Ble.Exceptions
{
    /// <summary>
    /// Represents the error code a device answers a command with.
    /// </summary>
    public enum AmberBleProtocolErrorType : byte
    {
    }
}
