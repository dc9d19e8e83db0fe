/*
 * Turns an exception from a device job into a localized message. Connection and discovery failures
 * map to fixed text keys. Timeouts, protocol errors and any other exception use the keys the
 * caller passes, so each job words its own errors.
 */
using System;
using AlnoNo.Ble.Exceptions;
using AlnoNo.Core.Ble.Exceptions;

namespace AlnoNo.Services
{
    /// <summary>
    /// Tells connection errors apart from the protocol errors of the job.
    /// </summary>
    public class DeviceExceptionHandlerService : IDeviceExceptionHandlerService
    {
        private readonly II18NService _i18n;

        public DeviceExceptionHandlerService(II18NService i18n)
        {
            _i18n = i18n;
        }

        public string GetErrorMessage(Exception exception, DeviceExceptionI18nKeys keys)
        {
            switch (exception)
            {
                // Cases are tried top to bottom, so a more specific exception type must stay above
                // any type it derives from.
                case BleDiscoveryRefusedException _:
                    return _i18n.Get("message_connectionrefused");
                case BleDiscoveryException _:
                    return _i18n.Get("message_connectiondiscoveryerror");
                case BleConnectionException connectionException:
                    return _i18n.Get(connectionException.IsTimeout ? "message_connectiontimeout" : "message_connectionunexpectederror");
                case AmberBleDisconnectException _:
                    return _i18n.Get("message_connection_loss");
                case AmberBleTimeoutException _:
                    return _i18n.Get(keys.MessageProtocolTimeout);
                case AmberBleProtocolException protocolException:
                    // The device's error code is filled into the caller's format text.
                    return _i18n.GetFormat(keys.MessageProtocolError, protocolException.ErrorCode);
                default:
                    return _i18n.Get(keys.MessageProtocolUnexpectedError);
            }
        }
    }
}
