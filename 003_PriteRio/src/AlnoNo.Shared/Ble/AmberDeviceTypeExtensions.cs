using AlnoNo.Core.Arp;

namespace AlnoNo.Ble
{
    /// <summary>
    /// Extension for <see cref="AmberDeviceType"/>.
    /// </summary>
    public static class AmberDeviceTypeExtensions
    {
        /// <summary>
        /// Returns a complete string with the type name.
        /// </summary>
        /// <param name="deviceType">Value to convert to name.</param>
        /// <returns>Name as string.</returns>
        public static string GetDeviceTypeName(this AmberDeviceType deviceType)
        {
            // The adapter is checked before the cast and gets an empty type name.
            if (deviceType == AmberDeviceType.BluetoothAdapter)
            {
                return string.Empty;
            }

            // The cast keeps the numeric value, so every non-adapter device type is named as the
            // clock type with the same number.
            return ((ClockType)deviceType).GetClockTypeName(false);
        }

        /// <summary>
        /// Returns a complete string of the device type.
        /// </summary>
        /// <param name="deviceType">Value to convert to name.</param>
        /// <returns>Name as string.</returns>
        public static string GetDeviceName(this AmberDeviceType deviceType)
        {
            if (deviceType == AmberDeviceType.BluetoothAdapter)
            {
                return "Bluetooth Adapter";
            }

            // Same numeric cast as the type name, after the adapter check.
            return ((ClockType)deviceType).GetClockName();
        }
    }
}
