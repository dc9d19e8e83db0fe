// Stand-in for Plugin.BLE (not served by any registry here): the entry point of the plugin. Behind it is
// a simulated Bluetooth adapter with simulated Amber clocks (a device: plain stand-in), set up from the
// settings that Simulation/SimulationSettings.cs reads (PRITERIO_CLOCKS, PRITERIO_BLUETOOTH).
using System;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Simulation;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        /// <summary>
        /// Always the simulation here, never a platform adapter.
        /// </summary>
        private static readonly Lazy<IBluetoothLE> _current = new Lazy<IBluetoothLE>(() => SimulatedBluetoothLE.FromSettings());

        /// <summary>The Bluetooth LE of this machine: a <see cref="SimulatedBluetoothLE"/>.</summary>
        public static IBluetoothLE Current => _current.Value;
    }
}
