/*
 * Picks a drawable for a device type. Unknown gets its own 96 icon. Every other value is resolved
 * as a clock type at Normal size.
 */
using AlnoNo.Ble;
using AlnoNo.Core.Arp;

namespace AlnoNo.Droid.Converters
{
    public class AmberDeviceTypeToResourceIdConverter
    {
        private readonly ClockTypeToResourceIdConverter _clockTypeToResourceIdConverter;

        public AmberDeviceTypeToResourceIdConverter()
        {
            _clockTypeToResourceIdConverter = new ClockTypeToResourceIdConverter();
        }

        public int Convert(AmberDeviceType deviceType)
        {
            if (deviceType == AmberDeviceType.Unknown)
            {
                return Resource.Drawable.icon_96_ic_horloge_ampoule;
            }

            // The cast keeps the numeric value, so this mapping depends on both enums sharing
            // numbers.
            var clockType = (ClockType)((ushort)deviceType);

            return _clockTypeToResourceIdConverter.Convert(clockType);
        }
    }
}
