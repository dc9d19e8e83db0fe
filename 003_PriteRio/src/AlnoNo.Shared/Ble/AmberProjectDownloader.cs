/*
 * Reads the project stored on a device over BLE in fixed-size parts and turns it into a binary
 * model and then an XML model. DownloadXmlModelAsync builds on DownloadBinaryModelAsync, which
 * builds on DownloadBytesAsync. That method registers the device as a client on the shared server,
 * requests each part by number, and assembles the parts into one buffer. The client is removed
 * again on every exit path. An error response makes the byte and binary steps return null.
 */
namespace AlnoNo.Ble
{
	using System;
	using System.Runtime.InteropServices;
	using System.Threading.Tasks;

	using Core.Arp;
	using Core.Arp.Binary;
	using Core.Arp.Binary.Models;
	using Core.Arp.Xml.Models;
	using Core.Ble;

	using AlnoNo.Ble.Messaging;
	using AlnoNo.Bindings;

	public class AmberProjectDownloader : AmberDeviceController
	{
		private readonly ArpBinaryToXmlConverter _arpBinaryToXmlConverter;
		private readonly ArpBinarySerializer _arpBinarySerializer;

		public AmberProjectDownloader(AmberBleServer amberBleServer, ArpBinaryToXmlConverter arpBinaryToXmlConverter, ArpBinarySerializer arpBinarySerializer)
			: base(amberBleServer)
		{
			_arpBinaryToXmlConverter = arpBinaryToXmlConverter;
			_arpBinarySerializer = arpBinarySerializer;
		}

		public async Task<DranebexModel> DownloadXmlModelAsync(BleDevice bleDevice, ObservableObject<int> progress)
		{
			var binaryModel = await DownloadBinaryModelAsync(bleDevice, progress);

			return _arpBinaryToXmlConverter.Convert(binaryModel);
		}

		public async Task<EEPromModel?> DownloadBinaryModelAsync(BleDevice bleDevice, ObservableObject<int> progress)
		{
			var bytes = await DownloadBytesAsync(bleDevice, progress);

			if (bytes == null)
				return null;

			return _arpBinarySerializer.DeserializeFromBytes(bytes);
		}

		private async Task<byte[]?> DownloadBytesAsync(BleDevice bleDevice, ObservableObject<int> progress)
		{
			if (bleDevice == null)
				throw new ArgumentNullException(nameof(bleDevice));

			if (progress == null)
				throw new ArgumentNullException(nameof(progress));

			// The buffer matches the unmanaged size of EEPromModel, so the assembled bytes have
			// the layout the serializer reads back.
			var bytes = new byte[Marshal.SizeOf<EEPromModel>()];

			await _amberBleServer.AddClientAsync(bleDevice);

			try
			{
				// The part count is the buffer length divided by the payload length, cast to byte;
				// for example 1024 bytes with a 64-byte payload gives 16 requests.
				var partLength = (byte)(bytes.Length / RecvBinFileRequestMessage.PayloadLength);
				var partNumber = (byte)0;

				while (partNumber < partLength)
				{
					var req = new RecvBinFileRequestMessage(partNumber);

					// The predicate pairs a response with this request only when their part
					// numbers match.
					var res = await _amberBleServer.PostAsync<RecvBinFileRequestMessage, RecvBinFileResponseMessage>(
						bleDevice,
						req,
						(req, res) => req.PartNumber == res.PartNumber
					);

					if (res.IsError)
						return null;

					// Each part lands at partNumber times the payload length.
					Buffer.BlockCopy(res.Part, 0, bytes, partNumber * RecvBinFileRequestMessage.PayloadLength, res.Part.Length);

					// Progress counts completed parts starting at 1, so the last value equals
					// partLength.
					progress.SetValue(partNumber + 1);

					partNumber++;
				}
			}
			finally
			{
				// Runs on success, on an error return and on exceptions, so the device never stays
				// registered.
				await _amberBleServer.RemoveClientAsync(bleDevice);
			}

			return bytes;
		}
	}
}
