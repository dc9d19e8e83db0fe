/*
 * Describes one BLE service and works out its send and receive characteristic UUIDs. Unless they
 * are given explicitly, they are derived by adding 1 and 2 to a base UUID. For the Static
 * generator type the base is the fixed AmberServiceUuid; for Adaptiv it is the advertised UUID.
 */
using System;
using AlnoNo.Core.Ble;

namespace AlnoNo.Ble
{
public class AmberBleServiceConfiguration : IBleServiceConfiguration
{
	public enum AmberBleServiceGeneratorType
	{
		Static,
		Adaptiv
	}

	public static readonly Guid AmberServiceUuid = Guid.Parse("6e400001-c352-11e5-953d-0002a5d5c51b");

	public readonly AmberBleServiceGeneratorType GeneratorType;

	public int Id { get; private set; }

	public Guid AdvertisingServiceUuid { get; private set; }

	/// <summary>
	/// Static reports the shared AmberServiceUuid. Adaptiv reports the advertised UUID.
	/// </summary>
	public Guid ServiceUuid
	{
		get
		{
			if (!(GeneratorType == AmberBleServiceGeneratorType.Static))
			{
				return AdvertisingServiceUuid;
			}
			return AmberServiceUuid;
		}
	}

	public Guid SendUuid { get; private set; }

	public Guid RecvUuid { get; private set; }

	public AmberBleServiceConfiguration(AmberDeviceType deviceType, Guid service, AmberBleServiceGeneratorType generatorType = AmberBleServiceGeneratorType.Static)
		: this(deviceType, service, generatorType, null, null)
	{
	}

	public AmberBleServiceConfiguration(AmberDeviceType deviceType, Guid service, AmberBleServiceGeneratorType generatorType, Guid? sendCharacteristic, Guid? recvCharacteristic)
	{
		Id = (int)deviceType;
		AdvertisingServiceUuid = service;
		GeneratorType = generatorType;
		// The advertised UUID is already stored, so replacing the local copy here only changes the
		// base for the derived characteristics.
		if (generatorType == AmberBleServiceGeneratorType.Static)
		{
			service = AmberServiceUuid;
		}
		if (sendCharacteristic.HasValue)
		{
			SendUuid = sendCharacteristic.Value;
		}
		else
		{
			SendUuid = Add(service, 1);
		}
		if (recvCharacteristic.HasValue)
		{
			RecvUuid = recvCharacteristic.Value;
		}
		else
		{
			RecvUuid = Add(service, 2);
		}
	}

	private static readonly int[] byteOrder = new int[4] { 0, 1, 2, 3 };

	/// <summary>
	/// Treats the first four bytes of ToByteArray, which hold the first UUID group least
	/// significant byte first, as a counter. For example, 6e400001 plus 1 gives 6e400002, and plus
	/// 2 gives 6e400003.
	/// </summary>
	private Guid Add(Guid guid, int value)
	{
		byte[] bytes = guid.ToByteArray();
		while (value-- > 0)
		{
			int[] array = byteOrder;
			foreach (int index in array)
			{
				// Carries into the next byte only when a byte wraps to zero. At ffffffff the
				// counter wraps to 00000000 and the other groups stay unchanged.
				if (unchecked(++bytes[index]) != 0)
				{
					break;
				}
			}
		}
		return new Guid(bytes);
	}
}
}
