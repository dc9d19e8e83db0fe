using System;

namespace AlnoNo.Core.Ble
{
    /// <summary>
    /// The UUIDs under which a kind of device advertises and offers its service.
    /// </summary>
    public interface IBleServiceConfiguration
    {
        int Id { get; }

        Guid AdvertisingServiceUuid { get; }

        Guid ServiceUuid { get; }

        Guid SendUuid { get; }

        Guid RecvUuid { get; }
    }
}
