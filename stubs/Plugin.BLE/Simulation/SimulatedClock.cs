// Stand-in for Plugin.BLE (a device: plain stand-in): a simulated Amber clock. It advertises the service
// UUID of its clock type and offers the GATT services the app looks up:
//   6e400001-c352-11e5-953d-0002a5d5c51b  Amber service: send 6e400002 (write), receive 6e400003 (notify)
//   0x1800 generic access                 device name 0x2A00 (write: 1 to 8 bytes, trailing blanks dropped)
//   d2ca022c-c146-435a-921f-9f2097650cae  device configuration: password (write: 6 digits) and
//                                         restore (write: password back to 000000, name back to the first one)
// It answers every frame written to the send characteristic from its own state, on the receive
// characteristic:
//   SendBinFile  01  part, 128 bytes -> stores them at part * 128 of its image; replies the part number
//   RecvBinFile  02  part            -> replies the part number and those 128 bytes of its image
//   SetStatus    03  status byte     -> keeps channel 1 (bits 0-2), channel 2 (bits 3-5, 2-channel clocks
//                                       only) and the one-hour test (bit 7, ends by itself after an hour);
//                                       replies the status byte it now has
//   GetStatus    04  -               -> replies that status byte
//   SetTimeDate  05  h m s d M yy    -> sets its running clock; replies 00
//   GetTimeDate  06  -               -> replies its running clock as h m s d M yy
//   SetExtra     07  function byte   -> keeps the extended button function; replies 00
//   GetExtra     08  -               -> replies that function byte
// The image is 26 parts of 128 bytes (3328 bytes, the size of EEPromModel); a new clock holds an empty
// image that names its clock type (first byte, the ChannelData.ClockType byte).
// A frame it cannot accept gets an error reply: ctr with bit 7 set, one payload byte. For SendBinFile and
// RecvBinFile that byte is the requested part number (as the app's bin-file messages read it), for the
// others the error code: 01 unknown command, 02 wrong payload length, 03 bad checksum, 04 bad frame,
// 05 value out of range (date/time), 06 not supported (extended function on a clock without one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Extensions;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// Keeps the simulated clock's state under one lock: connection state, name, password, image,
    /// status and time offset. Each frame written to the send characteristic is answered, and the
    /// reply is queued as notifications on a task chain so ValueUpdated fires on the receive
    /// characteristic. Writes to the name, password and restore characteristics change that state
    /// directly.
    /// </summary>
    public class SimulatedClock : IDevice
    {
        public const string DefaultPassword = "000000";
        public const int MaxNameLength = 8;
        public const int PartLength = 128;
        public const int PartCount = 26;
        public const int ImageLength = PartLength * PartCount;

        public static readonly Guid AmberServiceUuid = Guid.Parse("6e400001-c352-11e5-953d-0002a5d5c51b");
        public static readonly Guid SendUuid = Guid.Parse("6e400002-c352-11e5-953d-0002a5d5c51b");
        public static readonly Guid RecvUuid = Guid.Parse("6e400003-c352-11e5-953d-0002a5d5c51b");
        public static readonly Guid GenericServiceUuid = 0x1800.UuidFromPartial();
        public static readonly Guid DeviceNameUuid = 0x2A00.UuidFromPartial();
        public static readonly Guid DeviceConfigurationServiceUuid = Guid.Parse("d2ca022c-c146-435a-921f-9f2097650cae");
        public static readonly Guid PasswordUuid = Guid.Parse("38ba84d8-6bc7-4f24-8992-cf3e0f8757b5");
        public static readonly Guid RestoreUuid = Guid.Parse("474cd5b4-5beb-429f-924f-e1c0b8d053b8");

        private static readonly TimeSpan OneHourTestDuration = TimeSpan.FromHours(1);

        private readonly object _sync = new object();
        private readonly string _firstName;
        private readonly byte[] _image;
        private readonly List<SimulatedService> _services;
        private readonly SimulatedCharacteristic _recvCharacteristic;
        private readonly SimulatedCharacteristic _nameCharacteristic;

        private SimulatedAdapter _adapter;
        private Task _notifications = Task.CompletedTask;
        private DeviceState _state;
        private string _name;
        private string _password;
        private TimeSpan _clockOffset;
        private byte _channelOneStatus;
        private byte _channelTwoStatus;
        private DateTime _oneHourTestEndUtc;
        private byte _extendedFunction;
        private int _repliesBeforeDrop;
        private bool _isDropPending;

        public SimulatedClock(int index, SimulatedClockType clockType, string name, string password = DefaultPassword)
        {
            ClockType = clockType ?? throw new ArgumentNullException(nameof(clockType));
            _name = name ?? clockType.Name;
            _firstName = _name;
            _password = password ?? DefaultPassword;
            Id = CreateId(index, clockType, _name);
            // A fixed value taken from the index, for example index 7 gives -50 - 2 * 6 = -62. In
            // Plugin.BLE the value changes as advertisements arrive or the RSSI is read again.
            Rssi = -50 - (index % 5) * 6;
            NativeDevice = Android.Bluetooth.BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Id.ToString());

            _image = new byte[ImageLength];
            _image[0] = (byte)clockType.Code;

            var amberService = new SimulatedService(this, AmberServiceUuid);
            amberService.AddCharacteristic(SendUuid, true, false, null);
            _recvCharacteristic = amberService.AddCharacteristic(RecvUuid, false, true, null);

            var genericService = new SimulatedService(this, GenericServiceUuid);
            _nameCharacteristic = genericService.AddCharacteristic(DeviceNameUuid, true, false, Encoding.UTF8.GetBytes(_name));

            var configurationService = new SimulatedService(this, DeviceConfigurationServiceUuid);
            configurationService.AddCharacteristic(PasswordUuid, true, false, null);
            configurationService.AddCharacteristic(RestoreUuid, true, false, null);

            _services = new List<SimulatedService> { amberService, genericService, configurationService };
        }

        public SimulatedClockType ClockType { get; }

        public Guid Id { get; }

        public string Name
        {
            get
            {
                lock (_sync)
                {
                    return _name;
                }
            }
        }

        public string Password
        {
            get
            {
                lock (_sync)
                {
                    return _password;
                }
            }
        }

        public int Rssi { get; }

        public DeviceState State
        {
            get
            {
                lock (_sync)
                {
                    return _state;
                }
            }
        }

        /// <summary>The platform's device behind the clock: the Android BluetoothDevice for its address, not bonded until the app pairs with it.</summary>
        public object NativeDevice { get; }

        /// <summary>
        /// Built anew on each read from the current name and clock type, whereas Plugin.BLE keeps
        /// the records of the last advertisement it received.
        /// </summary>
        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords => new[]
        {
            new AdvertisementRecord(AdvertisementRecordType.UuidsComplete128Bit, ClockType.AdvertisedServiceUuid.ToByteArray()),
            new AdvertisementRecord(AdvertisementRecordType.CompleteLocalName, Encoding.UTF8.GetBytes(Name))
        };

        /// <summary>A copy of the clock's binary image (26 parts of 128 bytes).</summary>
        public byte[] GetImage()
        {
            lock (_sync)
            {
                return (byte[])_image.Clone();
            }
        }

        /// <summary>
        /// Test hook: the connection drops. With <paramref name="afterReplies"/> 0 at once; otherwise the clock
        /// still answers that many frames, and the connection is lost when the next frame is written. A lost
        /// connection raises DeviceConnectionLost, and writes then fail with "... is disconnected." until the
        /// app connects again.
        /// </summary>
        public void DropConnection(int afterReplies = 0)
        {
            if (afterReplies > 0)
            {
                lock (_sync)
                {
                    _repliesBeforeDrop = afterReplies;
                }

                return;
            }

            LoseConnection();
        }

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (State != DeviceState.Connected)
            {
                return Task.FromResult<IService>(null);
            }

            return Task.FromResult<IService>(_services.FirstOrDefault(s => s.Id == id));
        }

        public override string ToString()
        {
            return $"{Name} ({ClockType}, {Id})";
        }

        internal static bool IsValidName(byte[] data)
        {
            return data.Length > 0 && data.Length <= MaxNameLength && DecodeName(data).Length > 0;
        }

        internal static bool IsValidPassword(byte[] data)
        {
            return data.Length == 6 && data.All(b => b >= (byte)'0' && b <= (byte)'9');
        }

        internal void Attach(SimulatedAdapter adapter)
        {
            _adapter = adapter;
        }

        internal bool BeginConnect()
        {
            lock (_sync)
            {
                if (_state == DeviceState.Connected)
                {
                    return false;
                }

                _state = DeviceState.Connecting;
                return true;
            }
        }

        internal void EndConnect(bool isConnected)
        {
            lock (_sync)
            {
                _state = isConnected ? DeviceState.Connected : DeviceState.Disconnected;
            }
        }

        internal bool Disconnect()
        {
            lock (_sync)
            {
                if (_state == DeviceState.Disconnected)
                {
                    return false;
                }

                CloseConnection();
                return true;
            }
        }

        internal void LoseConnection()
        {
            lock (_sync)
            {
                if (_state == DeviceState.Disconnected)
                {
                    return;
                }

                CloseConnection();
            }

            Trace.Message("Simulated clock '{0}': connection lost.", Name);
            _adapter?.OnConnectionLost(this, "Connection lost.");
        }

        internal void ThrowIfDisconnected()
        {
            if (State != DeviceState.Connected)
            {
                throw new InvalidOperationException($"Device '{Name}' is disconnected.");
            }
        }

        internal bool OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            lock (_sync)
            {
                ThrowIfDisconnected();
                if (!_isDropPending)
                {
                    characteristic.SetValue(data);
                    return TakeWrite(characteristic.Id, data);
                }
            }

            LoseConnection();
            ThrowIfDisconnected();
            return false;
        }

        private static Guid CreateId(int index, SimulatedClockType clockType, string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes($"{index}|{clockType.Code}|{name}")));
            }
        }

        private static string DecodeName(byte[] data)
        {
            return Encoding.UTF8.GetString(data).TrimEnd(' ', '\0');
        }

        private void CloseConnection()
        {
            _state = DeviceState.Disconnected;
            _recvCharacteristic.IsNotifying = false;
            _isDropPending = false;
        }

        private bool TakeWrite(Guid characteristicId, byte[] data)
        {
            if (characteristicId == SendUuid)
            {
                QueueReply(Answer(data));
                return true;
            }

            if (characteristicId == DeviceNameUuid)
            {
                return TrySetName(data);
            }

            if (characteristicId == PasswordUuid)
            {
                return TrySetPassword(data);
            }

            return characteristicId == RestoreUuid && Restore(data);
        }

        private void QueueReply(byte[] frame)
        {
            if (_repliesBeforeDrop > 0 && --_repliesBeforeDrop == 0)
            {
                _isDropPending = true;
            }

            var packets = AmberClockProtocol.ToNotifications(frame);
            _notifications = _notifications.ContinueWith(_ => Notify(packets), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
        }

        private void Notify(List<byte[]> packets)
        {
            foreach (var packet in packets)
            {
                if (State != DeviceState.Connected || !_recvCharacteristic.IsNotifying)
                {
                    return;
                }

                _recvCharacteristic.Notify(packet);
            }
        }

        private byte[] Answer(byte[] packet)
        {
            if (!AmberClockProtocol.TryRead(packet, out var command, out var payload, out var errorCode))
            {
                Trace.Message("Simulated clock '{0}': frame not accepted, error {1:X2}.", _name, errorCode);
                return Error(command, payload, errorCode);
            }

            switch (command)
            {
                case AmberClockProtocol.SendBinFile:
                    return AnswerSendBinFile(payload);
                case AmberClockProtocol.RecvBinFile:
                    return AnswerRecvBinFile(payload);
                case AmberClockProtocol.SetStatus:
                    return AnswerSetStatus(payload);
                case AmberClockProtocol.GetStatus:
                    return payload.Length == 0 ? Reply(command, StatusByte()) : Error(command, payload, AmberClockProtocol.ErrorInvalidLength);
                case AmberClockProtocol.SetTimeDate:
                    return AnswerSetTimeDate(payload);
                case AmberClockProtocol.GetTimeDate:
                    return payload.Length == 0 ? AnswerGetTimeDate() : Error(command, payload, AmberClockProtocol.ErrorInvalidLength);
                case AmberClockProtocol.SetExtra:
                case AmberClockProtocol.GetExtra:
                    return AnswerExtra(command, payload);
            }

            Trace.Message("Simulated clock '{0}': unknown command {1:X2}.", _name, command);
            return Error(command, payload, AmberClockProtocol.ErrorUnknownCommand);
        }

        private byte[] AnswerSendBinFile(byte[] payload)
        {
            if (payload.Length != 1 + PartLength)
            {
                return Error(AmberClockProtocol.SendBinFile, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            var part = payload[0];
            if (part >= PartCount)
            {
                return Error(AmberClockProtocol.SendBinFile, payload, AmberClockProtocol.ErrorInvalidValue);
            }

            Buffer.BlockCopy(payload, 1, _image, part * PartLength, PartLength);
            return Reply(AmberClockProtocol.SendBinFile, part);
        }

        private byte[] AnswerRecvBinFile(byte[] payload)
        {
            if (payload.Length != 1)
            {
                return Error(AmberClockProtocol.RecvBinFile, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            var part = payload[0];
            if (part >= PartCount)
            {
                return Error(AmberClockProtocol.RecvBinFile, payload, AmberClockProtocol.ErrorInvalidValue);
            }

            var reply = new byte[1 + PartLength];
            reply[0] = part;
            Buffer.BlockCopy(_image, part * PartLength, reply, 1, PartLength);
            return Reply(AmberClockProtocol.RecvBinFile, reply);
        }

        private byte[] AnswerSetStatus(byte[] payload)
        {
            if (payload.Length != 1)
            {
                return Error(AmberClockProtocol.SetStatus, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            var status = payload[0];
            _channelOneStatus = (byte)(status & 0x07);
            _channelTwoStatus = ClockType.ChannelCount > 1 ? (byte)((status >> 3) & 0x07) : (byte)0;

            var isOneHourTest = (status & 0x80) != 0;
            if (!isOneHourTest)
            {
                _oneHourTestEndUtc = DateTime.MinValue;
            }
            else if (!IsOneHourTestActive())
            {
                _oneHourTestEndUtc = DateTime.UtcNow + OneHourTestDuration;
            }

            return Reply(AmberClockProtocol.SetStatus, StatusByte());
        }

        private byte[] AnswerSetTimeDate(byte[] payload)
        {
            if (payload.Length != 6)
            {
                return Error(AmberClockProtocol.SetTimeDate, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            DateTime dateTime;
            try
            {
                dateTime = new DateTime(2000 + payload[5], payload[4], payload[3], payload[0], payload[1], payload[2]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return Error(AmberClockProtocol.SetTimeDate, payload, AmberClockProtocol.ErrorInvalidValue);
            }

            _clockOffset = dateTime - DateTime.Now;
            return Reply(AmberClockProtocol.SetTimeDate, 0x00);
        }

        private byte[] AnswerGetTimeDate()
        {
            var now = DateTime.Now + _clockOffset;
            return Reply(AmberClockProtocol.GetTimeDate,
                (byte)now.Hour, (byte)now.Minute, (byte)now.Second, (byte)now.Day, (byte)now.Month, (byte)(now.Year - 2000));
        }

        private byte[] AnswerExtra(byte command, byte[] payload)
        {
            if (!ClockType.HasExtendedButtonFunction)
            {
                return Error(command, payload, AmberClockProtocol.ErrorNotSupported);
            }

            if (command == AmberClockProtocol.GetExtra)
            {
                return payload.Length == 0 ? Reply(command, _extendedFunction) : Error(command, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            if (payload.Length != 1)
            {
                return Error(command, payload, AmberClockProtocol.ErrorInvalidLength);
            }

            _extendedFunction = payload[0];
            return Reply(command, 0x00);
        }

        private byte StatusByte()
        {
            return (byte)(_channelOneStatus | (_channelTwoStatus << 3) | (IsOneHourTestActive() ? 0x80 : 0x00));
        }

        private bool IsOneHourTestActive()
        {
            return DateTime.UtcNow < _oneHourTestEndUtc;
        }

        private bool TrySetName(byte[] data)
        {
            if (!IsValidName(data))
            {
                return false;
            }

            _name = DecodeName(data);
            _nameCharacteristic.SetValue(Encoding.UTF8.GetBytes(_name));
            return true;
        }

        private bool TrySetPassword(byte[] data)
        {
            if (!IsValidPassword(data))
            {
                return false;
            }

            _password = Encoding.ASCII.GetString(data);
            return true;
        }

        private bool Restore(byte[] data)
        {
            if (data.Length == 0)
            {
                return false;
            }

            _password = DefaultPassword;
            _name = _firstName;
            _nameCharacteristic.SetValue(Encoding.UTF8.GetBytes(_name));
            return true;
        }

        private static byte[] Reply(byte command, params byte[] payload)
        {
            return AmberClockProtocol.Build(command, false, payload);
        }

        private static byte[] Error(byte command, byte[] payload, byte errorCode)
        {
            var isBinFile = command == AmberClockProtocol.SendBinFile || command == AmberClockProtocol.RecvBinFile;
            var code = isBinFile && payload.Length > 0 ? payload[0] : errorCode;
            return AmberClockProtocol.Build(command, true, new[] { code });
        }
    }
}
