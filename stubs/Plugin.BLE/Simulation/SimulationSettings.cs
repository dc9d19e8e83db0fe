// Stand-in for Plugin.BLE (a device: plain stand-in): the settings of the simulated Bluetooth adapter.
// They are read from environment variables when CrossBluetoothLE.Current is first used:
//
//   PRITERIO_CLOCKS     The simulated Amber clocks, separated by ';', each "type:name[:password]".
//                       type      an Amber clock type name, any case (D11BLE, D11AstroBLE, DY11BLE, D21,
//                                 D22, D21Astro, D22Astro, DY21, DY22, Adapter) or its code (49, 50, 52,
//                                 65, 67, 69, 70, 73, 74, 10000); Adapter is the Bluetooth adapter in
//                                 front of an older clock: its image is what it was sent;
//                       name      the device name the clock advertises, 1 to 8 bytes (default: the type name);
//                       password  6 digits (default 000000).
//                       Example:  PRITERIO_CLOCKS="D22Astro:Garden;DY11BLE:Garage:123456"
//                       Unset or empty: one 2-channel astro clock, "D22Astro:Amber". "none": no clocks.
//   PRITERIO_BLUETOOTH  "on" (default) or "off": whether Bluetooth is on (IsOn, State On or Off).
//
// A value that does not follow this format stops the program with an InvalidOperationException that names it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    public static class SimulationSettings
    {
        public const string ClocksVariable = "PRITERIO_CLOCKS";
        public const string BluetoothVariable = "PRITERIO_BLUETOOTH";
        public const string DefaultClocks = "D22Astro:Amber";
        public const string NoClocks = "none";

        public static BluetoothState ReadBluetoothState()
        {
            var value = Environment.GetEnvironmentVariable(BluetoothVariable)?.Trim();
            if (string.IsNullOrEmpty(value) || string.Equals(value, "on", StringComparison.OrdinalIgnoreCase))
            {
                return BluetoothState.On;
            }

            if (string.Equals(value, "off", StringComparison.OrdinalIgnoreCase))
            {
                return BluetoothState.Off;
            }

            throw new InvalidOperationException($"{BluetoothVariable}='{value}': expected 'on' or 'off'.");
        }

        public static IReadOnlyList<SimulatedClock> ReadClocks()
        {
            var value = Environment.GetEnvironmentVariable(ClocksVariable)?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                value = DefaultClocks;
            }

            return ParseClocks(value);
        }

        public static IReadOnlyList<SimulatedClock> ParseClocks(string value)
        {
            var clocks = new List<SimulatedClock>();
            if (string.Equals(value.Trim(), NoClocks, StringComparison.OrdinalIgnoreCase))
            {
                return clocks;
            }

            foreach (var entry in value.Split(';').Select(e => e.Trim()).Where(e => e.Length > 0))
            {
                var fields = entry.Split(':').Select(f => f.Trim()).ToArray();
                if (fields.Length > 3)
                {
                    throw Invalid(entry, "expected type:name[:password]");
                }

                var clockType = SimulatedClockType.Find(fields[0]);
                if (clockType == null)
                {
                    throw Invalid(entry, $"unknown clock type '{fields[0]}', expected one of {string.Join(", ", SimulatedClockType.All.Select(t => $"{t.Name} ({t.Code})"))}");
                }

                var name = fields.Length > 1 && fields[1].Length > 0 ? fields[1] : clockType.Name;
                if (!SimulatedClock.IsValidName(Encoding.UTF8.GetBytes(name)))
                {
                    throw Invalid(entry, $"name '{name}' must be 1 to {SimulatedClock.MaxNameLength} bytes");
                }

                var password = fields.Length > 2 ? fields[2] : SimulatedClock.DefaultPassword;
                if (!SimulatedClock.IsValidPassword(Encoding.ASCII.GetBytes(password)))
                {
                    throw Invalid(entry, $"password '{password}' must be 6 digits");
                }

                clocks.Add(new SimulatedClock(clocks.Count, clockType, name, password));
            }

            return clocks;
        }

        private static InvalidOperationException Invalid(string entry, string reason)
        {
            return new InvalidOperationException($"{ClocksVariable}: '{entry}': {reason}.");
        }
    }
}
