namespace AlnoNo.Ble
{
    /// <summary>
    /// Represents the kind of an Amber Bluetooth device; the clock types have the code of their <see cref="Core.Arp.ClockType"/>.
    /// </summary>
    public enum AmberDeviceType : ushort
    {
        /// <summary>
        /// Clock type members must keep their ClockType codes, so renumbering them breaks the
        /// mapping. Unknown and BluetoothAdapter are outside that rule.
        /// </summary>
        Unknown = 0,
        D11BLE = 49,
        D11AstroBLE = 50,
        DY11BLE = 52,
        D21 = 65,
        D22 = 67,
        D21Astro = 69,
        D22Astro = 70,
        DY21 = 73,
        DY22 = 74,
        BluetoothAdapter = 10000
    }
}
