/*
 * Bond result codes with -1 for an unknown reason and 0 for success; the remaining values are
 * fixed integers from 1 to 9 and must not be renumbered.
 */
namespace AlnoNo.Droid.Components
{
	public enum UnbondReason 
    {
        UNKNOWN = -1,
        BOND_SUCCESS = 0,
		// Keep this number with BluetoothDevice.java:BOND_* in
		// frameworks/base/core/java/android/bluetooth/BluetoothDevice.java
		UNBOND_REASON_AUTH_FAILED = 1,
		UNBOND_REASON_AUTH_REJECTED = 2,
		UNBOND_REASON_AUTH_CANCELED = 3,
		UNBOND_REASON_REMOTE_DEVICE_DOWN = 4,
		UNBOND_REASON_DISCOVERY_IN_PROGRESS = 5,
		UNBOND_REASON_AUTH_TIMEOUT = 6,
		UNBOND_REASON_REPEATED_ATTEMPTS = 7,
		UNBOND_REASON_REMOTE_AUTH_CANCELED = 8,
		UNBOND_REASON_REMOVED = 9
	}
}
