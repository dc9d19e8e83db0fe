/*
 * Keeps a string-keyed dictionary of Guid-plus-UTC-timestamp records that round-trips through
 * JSON. Load drops records older than ProtectionTime (four hours) and returns an empty list when
 * the input is blank, unparseable or deserializes to null. Save only runs the callback attached
 * through SetSaveAction, so a list that has none attached does nothing on Save.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AlnoNo.Components.Settings
{
	public class SettingRestoreBluetoothItem
	{
		public Guid Id;
		public DateTime Stamp;

		public SettingRestoreBluetoothItem(Guid id, DateTime? stamp = null)
		{
			Id = id;
			Stamp = stamp ?? DateTime.UtcNow;
		}

		public bool IsOlderThan(TimeSpan timeSpan)
		{
			// True only when the elapsed time strictly exceeds the span: a stamp five hours old
			// checked against four hours gives true, and one three hours old gives false.
			return timeSpan < DateTime.UtcNow.Subtract(Stamp);
		}

		public static implicit operator SettingRestoreBluetoothItem(Tuple<Guid, DateTime> rhs) => new SettingRestoreBluetoothItem(rhs.Item1, rhs.Item2);
		public static implicit operator SettingRestoreBluetoothItem(Guid rhs) => new SettingRestoreBluetoothItem(rhs);
	}

	public class SettingRestoreBluetoothList : Dictionary<string, SettingRestoreBluetoothItem>
	{
		public static TimeSpan ProtectionTime = new TimeSpan(4, 0, 0);

		public SettingRestoreBluetoothList()
		{
		}

		public static SettingRestoreBluetoothList Load(string value)
		{
			if(!String.IsNullOrWhiteSpace(value))
			{
				try
				{
					var list = JsonConvert.DeserializeObject<SettingRestoreBluetoothList>(value);
					if(list != null)
					{
						// The keys are copied to an array first, so removing entries does not
						// change the dictionary while it is still being enumerated.
						foreach(var key in list.Where(kvp => kvp.Value.IsOlderThan(ProtectionTime)).Select(x => x.Key).ToArray())
						{
							list.Remove(key);
						}
						return list;
					}
				}
				catch{}
			}
			return new SettingRestoreBluetoothList();
		}

		public void Save()
		{
			SaveAction?.Invoke();
		}

		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}

		public SettingRestoreBluetoothList SetSaveAction(Action saveAction)
		{
			SaveAction = saveAction;
			return this;
		}

		public Action SaveAction { get; private set; }
	}
}
