namespace AlnoNo.Core.Ble
{
    public interface IBleScanningConfiguration
    {
        /// <summary>
        /// Scan even if the device adapter already has devices.
        /// </summary>
        bool IsForce { get; }

        IBleServiceConfiguration[] ServicesConfigurations { get; }
    }
}
