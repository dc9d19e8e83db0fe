// Stand-in for Plugin.BLE (a device: plain stand-in): a GATT service of a simulated Amber clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Simulation
{
    public class SimulatedService : IService
    {
        private readonly List<SimulatedCharacteristic> _characteristics = new List<SimulatedCharacteristic>();

        internal SimulatedService(SimulatedClock clock, Guid id)
        {
            Clock = clock;
            Id = id;
        }

        public Guid Id { get; }

        public IDevice Device => Clock;

        internal SimulatedClock Clock { get; }

        internal SimulatedCharacteristic AddCharacteristic(Guid id, bool canWrite, bool canUpdate, byte[] value)
        {
            var characteristic = new SimulatedCharacteristic(this, id, canWrite, canUpdate, value);
            _characteristics.Add(characteristic);
            return characteristic;
        }

        public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Returns a fresh copy of the characteristics added through AddCharacteristic, without
            // discovering anything from a device, unlike Plugin.BLE, which asks the platform's
            // GATT stack for them.
            return Task.FromResult<IReadOnlyList<ICharacteristic>>(_characteristics.ToList<ICharacteristic>());
        }

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ICharacteristic>(_characteristics.FirstOrDefault(c => c.Id == id));
        }
    }
}
