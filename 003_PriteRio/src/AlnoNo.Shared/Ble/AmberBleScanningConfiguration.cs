/*
 * Supplies the BLE scanning setup as a fixed list of eleven service entries, each pairing a device
 * type with the service UUID it advertises; two entries use the BluetoothAdapter type. Every entry
 * uses the default Static generator type, so its send and receive characteristics are derived from
 * the shared AmberServiceUuid rather than from its own advertised UUID. Create builds a new
 * configuration that reuses this one static array.
 */
using System;
using AlnoNo.Core.Ble;

namespace AlnoNo.Ble
{
public class AmberBleScanningConfiguration : IBleScanningConfiguration
{
	/// <summary>
	/// Shared by every instance that Create returns, so writing an element through
	/// ServicesConfigurations changes it for all of them.
	/// </summary>
	private static readonly IBleServiceConfiguration[] ServiceConfigurations = new IBleServiceConfiguration[11]
	{
		new AmberBleServiceConfiguration(AmberDeviceType.BluetoothAdapter, Guid.Parse("6e400001-c352-11e5-953d-0002a5d5c51b")),
		new AmberBleServiceConfiguration(AmberDeviceType.BluetoothAdapter, Guid.Parse("3fa40001-cd00-4c9b-b3aa-de65d5c6e934")),
		new AmberBleServiceConfiguration(AmberDeviceType.D21, Guid.Parse("f69f0001-3199-47e6-b5ba-245a6fe0d7fd")),
		new AmberBleServiceConfiguration(AmberDeviceType.D22, Guid.Parse("971c0001-e789-44ec-bf52-7aca58dbc032")),
		new AmberBleServiceConfiguration(AmberDeviceType.D21Astro, Guid.Parse("eea20001-74bf-4273-97ed-f5ad64ae3744")),
		new AmberBleServiceConfiguration(AmberDeviceType.D22Astro, Guid.Parse("f51b0001-3be0-49aa-8625-2676fee54d84")),
		new AmberBleServiceConfiguration(AmberDeviceType.DY21, Guid.Parse("e98b0001-f3d9-48cb-9a5e-174c86dee09c")),
		new AmberBleServiceConfiguration(AmberDeviceType.DY22, Guid.Parse("b04c0001-0fc6-4e55-be20-00505b196651")),
		new AmberBleServiceConfiguration(AmberDeviceType.D11BLE, Guid.Parse("ed29c600-18a6-47d2-b235-e2b294b2d949")),
		new AmberBleServiceConfiguration(AmberDeviceType.D11AstroBLE, Guid.Parse("4ea6d5ef-56f9-4c1c-b075-5b4b53d8b773")),
		new AmberBleServiceConfiguration(AmberDeviceType.DY11BLE, Guid.Parse("10c74cad-fe6d-415c-8c11-e256022dc458"))
	};

	public bool IsForce { get; private set; }

	public IBleServiceConfiguration[] ServicesConfigurations { get; private set; }

	/// <summary>
	/// The isForce argument is stored unchanged in IsForce.
	/// </summary>
	public static IBleScanningConfiguration Create(bool isForce = true)
	{
		return new AmberBleScanningConfiguration
		{
			IsForce = isForce,
			ServicesConfigurations = ServiceConfigurations
		};
	}
}
}
