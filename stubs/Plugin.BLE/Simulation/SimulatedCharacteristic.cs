// Stand-in for Plugin.BLE (a device: plain stand-in): a GATT characteristic of a simulated Amber clock.
// A write goes to the clock, which takes it in from its own state; the clock's replies arrive as
// ValueUpdated notifications (after StartUpdatesAsync), raised off the writer's call stack.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// A write is passed to the owning clock. The clock's replies come back through Notify, which
    /// raises ValueUpdated only after StartUpdatesAsync has been called.
    /// </summary>
    public class SimulatedCharacteristic : ICharacteristic
    {
        private readonly SimulatedService _service;
        private volatile byte[] _value;
        private volatile bool _isNotifying;

        internal SimulatedCharacteristic(SimulatedService service, Guid id, bool canWrite, bool canUpdate, byte[] value)
        {
            _service = service;
            _value = value ?? new byte[0];
            Id = id;
            CanWrite = canWrite;
            CanUpdate = canUpdate;
        }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Guid Id { get; }

        public bool CanWrite { get; }

        public bool CanUpdate { get; }

        public byte[] Value => _value;

        public IService Service => _service;

        /// <summary>
        /// Stored only: WriteAsync never reads it, unlike Plugin.BLE, which uses it to choose
        /// between writing with and without response.
        /// </summary>
        public CharacteristicWriteType WriteType { get; set; }

        internal bool IsNotifying
        {
            get => _isNotifying;
            set => _isNotifying = value;
        }

        public async Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            cancellationToken.ThrowIfCancellationRequested();
            if (!CanWrite)
            {
                throw new InvalidOperationException("Characteristic does not support write.");
            }

            return _service.Clock.OnWrite(this, (byte[])data.Clone());
        }

        public async Task StartUpdatesAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!CanUpdate)
            {
                throw new InvalidOperationException("Characteristic does not support update.");
            }

            _service.Clock.ThrowIfDisconnected();
            IsNotifying = true;
        }

        public async Task StopUpdatesAsync(CancellationToken cancellationToken = default)
        {
            IsNotifying = false;
        }

        internal void SetValue(byte[] value)
        {
            _value = value;
        }

        internal void Notify(byte[] value)
        {
            _value = value;
            ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
        }
    }
}
