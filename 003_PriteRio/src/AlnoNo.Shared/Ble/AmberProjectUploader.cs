/*
 * Sends a project to a device over BLE, starting from a file name, an XML model, a binary model or
 * raw bytes. Each public UploadAsync overload converts its input one step further and passes it
 * down the chain. The file becomes an XML model, the XML model a binary model, and the binary
 * model bytes. The private byte overload checks that the bytes are exactly EEPromModel-sized and
 * registers the device as a client. It then sends numbered parts one at a time and stops quietly
 * on the first error response.
 */
namespace AlnoNo.Ble
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading.Tasks;

	using Core.Arp;
	using Core.Arp.Binary;
	using Core.Arp.Binary.Models;
	using Core.Arp.Xml;
	using Core.Arp.Xml.Models;
	using Core.Ble;

	using AlnoNo.Ble.Messaging;
    using AlnoNo.Bindings;
    using AlnoNo.Database;

	public class AmberProjectUploader : AmberDeviceController
	{
		private readonly ArpXmlToBinaryConverter _arpXmlToBinaryConverter;
		private readonly ArpBinarySerializer _arpBinarySerializer;
		private readonly ArpXmlSerializer _arpXmlSerializer;
		private readonly IDatabaseEngine _databaseEngine;

		public AmberProjectUploader(
			AmberBleServer amberBleServer,
			ArpXmlToBinaryConverter arpXmlToBinaryConverter,
			ArpBinarySerializer arpBinarySerializer,
			ArpXmlSerializer arpXmlSerializer,
            IDatabaseEngine databaseEngine
        )
			: base(amberBleServer)
		{
			_arpXmlToBinaryConverter = arpXmlToBinaryConverter;
			_arpBinarySerializer = arpBinarySerializer;
			_arpXmlSerializer = arpXmlSerializer;
			_databaseEngine = databaseEngine;
		}

		public Task UploadAsync(BleDevice bleDevice, string arpFile, ObservableObject<int> progress)
		{
			// Only the file name of arpFile is kept and joined to the database location, so any
			// directory in the argument is ignored.
			var path = Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(arpFile));
			var dranebex = _arpXmlSerializer.DeserializeFromFile(path);

			return UploadAsync(bleDevice, dranebex, progress);
		}

		public Task UploadAsync(BleDevice bleDevice, DranebexModel dranebex, ObservableObject<int> progress)
		{
			// The converter result is unwrapped with Value before serialization.
			var binary = _arpXmlToBinaryConverter.Convert(dranebex).Value;

			return UploadAsync(bleDevice, binary, progress);
		}

		public Task UploadAsync(BleDevice bleDevice, EEPromModel binary, ObservableObject<int> progress)
		{
			var bytes = _arpBinarySerializer.Serialize(binary);

			return UploadAsync(bleDevice, bytes, progress);
		}

		private async Task UploadAsync(BleDevice bleDevice, byte[] bytes, ObservableObject<int> progress)
		{
			if (bleDevice == null)
				throw new ArgumentNullException(nameof(bleDevice));

			if (progress == null)
				throw new ArgumentNullException(nameof(progress));

			if (bytes == null)
				throw new ArgumentNullException(nameof(bytes));

			// Rejecting other lengths keeps every part offset inside the buffer and matches the
			// size the downloader reads back.
			if (bytes.Length != Marshal.SizeOf<EEPromModel>())
				throw new ArgumentOutOfRangeException(nameof(bytes), $"Expected binary data of {Marshal.SizeOf<EEPromModel>()} bytes.");

			await _amberBleServer.AddClientAsync(bleDevice);

			try
			{
				// The part count is the byte length divided by the payload length; for example
				// 1024 bytes in 64-byte parts gives 16 sends, numbered 0 to 15.
				var partLength = (byte)(bytes.Length / SendBinFileRequestMessage.PayloadLength);
				var partNumber = (byte)0;

				while (partNumber < partLength)
				{
					var part = new byte[SendBinFileRequestMessage.PayloadLength];
					// Copies the slice starting at partNumber times the payload length into a new
					// per-part array.
					Buffer.BlockCopy(bytes, partNumber * part.Length, part, 0, part.Length);

					var req = new SendBinFileRequestMessage(partNumber, part);

					// Waits for the response whose part number equals this request's, so parts are
					// sent strictly one after another.
					var res = await _amberBleServer.PostAsync<SendBinFileRequestMessage, SendBinFileResponseMessage>(
						bleDevice,
						req,
						(req, res) => req.PartNumber == res.PartNumber
					);

					// An error response ends the upload without an exception, and the finally
					// block still unregisters the device.
					if (res.IsError)
						return;

					// Progress reports completed parts starting at 1.
					progress.SetValue(partNumber + 1);

					partNumber++;
				}
			}
			finally
			{
				// Always removes the client, including after an early return or an exception.
				await _amberBleServer.RemoveClientAsync(bleDevice);
			}
		}
	}
}
