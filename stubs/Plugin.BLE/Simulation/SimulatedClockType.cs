// Stand-in for Plugin.BLE (a device: plain stand-in): the kinds of Amber clock the simulation offers.
// Codes are the AmberDeviceType / ClockType codes; the advertised service UUIDs are the ones
// AmberBleScanningConfiguration scans for; channel count and extended button function as
// ClockTypeExtensions gives them; Adapter (10000) is the Bluetooth adapter in front of an older clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// A kind of Amber clock: type name, code, advertised service UUID, channels and extended button function.
    /// </summary>
    public sealed class SimulatedClockType
    {
        private static readonly SimulatedClockType[] _all =
        {
            new SimulatedClockType("D11BLE", 49, "ed29c600-18a6-47d2-b235-e2b294b2d949", 1, true),
            new SimulatedClockType("D11AstroBLE", 50, "4ea6d5ef-56f9-4c1c-b075-5b4b53d8b773", 1, true),
            new SimulatedClockType("DY11BLE", 52, "10c74cad-fe6d-415c-8c11-e256022dc458", 1, true),
            new SimulatedClockType("D21", 65, "f69f0001-3199-47e6-b5ba-245a6fe0d7fd", 1, false),
            new SimulatedClockType("D22", 67, "971c0001-e789-44ec-bf52-7aca58dbc032", 2, false),
            new SimulatedClockType("D21Astro", 69, "eea20001-74bf-4273-97ed-f5ad64ae3744", 1, false),
            new SimulatedClockType("D22Astro", 70, "f51b0001-3be0-49aa-8625-2676fee54d84", 2, false),
            new SimulatedClockType("DY21", 73, "e98b0001-f3d9-48cb-9a5e-174c86dee09c", 1, false),
            new SimulatedClockType("DY22", 74, "b04c0001-0fc6-4e55-be20-00505b196651", 2, false),
            new SimulatedClockType("Adapter", 10000, "3fa40001-cd00-4c9b-b3aa-de65d5c6e934", 2, false)
        };

        private SimulatedClockType(string name, ushort code, string advertisedServiceUuid, int channelCount, bool hasExtendedButtonFunction)
        {
            Name = name;
            Code = code;
            AdvertisedServiceUuid = Guid.Parse(advertisedServiceUuid);
            ChannelCount = channelCount;
            HasExtendedButtonFunction = hasExtendedButtonFunction;
        }

        public static IReadOnlyList<SimulatedClockType> All => _all;

        public string Name { get; }

        public ushort Code { get; }

        public Guid AdvertisedServiceUuid { get; }

        public int ChannelCount { get; }

        public bool HasExtendedButtonFunction { get; }

        /// <summary>The clock type with this name (any case) or numeric code, or null.</summary>
        public static SimulatedClockType Find(string nameOrCode)
        {
            var text = nameOrCode?.Trim() ?? string.Empty;
            if (ushort.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var code))
            {
                return _all.FirstOrDefault(t => t.Code == code);
            }

            return _all.FirstOrDefault(t => string.Equals(t.Name, text, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
