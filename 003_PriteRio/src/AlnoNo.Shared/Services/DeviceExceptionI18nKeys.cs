namespace AlnoNo.Services
{
    /// <summary>
    /// The text keys of the protocol errors of a device job; by default those of the download.
    /// </summary>
    public class DeviceExceptionI18nKeys
    {
        /// <summary>
        /// Callers replace these per job; the device settings screen passes its own settings keys.
        /// </summary>
        public string MessageProtocolTimeout { get; set; } = "message_importtimeout";

        public string MessageProtocolUnexpectedError { get; set; } = "message_importunexpectederror";

        public string MessageProtocolError { get; set; } = "message_importprotocolerror";
    }
}
