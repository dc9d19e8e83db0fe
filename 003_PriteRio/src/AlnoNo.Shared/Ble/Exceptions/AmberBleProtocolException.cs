/*
 * Carries the raw error byte that the device returned. The same byte is exposed as a typed enum
 * value through a cast, which works for any byte, including values without a named member.
 */
namespace AlnoNo.Ble.Exceptions
{
    public class AmberBleProtocolException : AmberBleException
    {
        public AmberBleProtocolException(byte errorCode) : base("Protocol.")
        {
            // Kept as the raw byte, so codes unknown to the enum are still available.
            ErrorCode = errorCode;
        }

        #region Properties

        /// <summary>
        /// エラーコード取得.
        /// </summary>
        public byte ErrorCode { get; }

        /// <summary>
        /// エラータイプ取得.
        /// </summary>
        public AmberBleProtocolErrorType ErrorType => (AmberBleProtocolErrorType) ErrorCode;
        #endregion
    }
}
