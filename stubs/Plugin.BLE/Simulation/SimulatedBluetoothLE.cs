// Stand-in for Plugin.BLE (a device: plain stand-in): the simulated Bluetooth LE behind
// CrossBluetoothLE.Current, with its adapter and the simulated Amber clocks (see SimulationSettings).
// Tests reach it with (SimulatedBluetoothLE)CrossBluetoothLE.Current.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Simulation
{
    public class SimulatedBluetoothLE : IBluetoothLE
    {
        private readonly object _sync = new object();
        private readonly SimulatedAdapter _adapter;
        private BluetoothState _state;

        public SimulatedBluetoothLE(BluetoothState state, IEnumerable<SimulatedClock> clocks)
        {
            _state = state;
            _adapter = new SimulatedAdapter(this);
            SetClocks(clocks);
        }

        public event EventHandler<BluetoothStateChangedArgs> StateChanged;

        public BluetoothState State
        {
            get
            {
                lock (_sync)
                {
                    return _state;
                }
            }
        }

        public bool IsOn => State == BluetoothState.On;

        public IAdapter Adapter => _adapter;

        public IReadOnlyList<SimulatedClock> Clocks { get; private set; }

        public static SimulatedBluetoothLE FromSettings()
        {
            return new SimulatedBluetoothLE(SimulationSettings.ReadBluetoothState(), SimulationSettings.ReadClocks());
        }

        /// <summary>Test hook: the clocks there are from now on (e.g. SimulationSettings.ParseClocks("D22:Garden")).</summary>
        public void SetClocks(IEnumerable<SimulatedClock> clocks)
        {
            Clocks = clocks.ToList();
            foreach (var clock in Clocks)
            {
                clock.Attach(_adapter);
            }
        }

        /// <summary>Switches Bluetooth on or off: connected clocks lose their connection, StateChanged is raised.</summary>
        public void SetState(BluetoothState state)
        {
            BluetoothState oldState;
            lock (_sync)
            {
                oldState = _state;
                if (oldState == state)
                {
                    return;
                }

                _state = state;
            }

            if (state != BluetoothState.On)
            {
                foreach (var clock in Clocks)
                {
                    clock.LoseConnection();
                }
            }

            StateChanged?.Invoke(this, new BluetoothStateChangedArgs(oldState, state));
        }
    }
}
