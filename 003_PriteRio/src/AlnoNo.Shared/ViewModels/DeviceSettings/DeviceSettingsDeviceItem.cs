/*
 * Base row for device settings lists: a label, a command, an enabled flag and an observable boxed
 * value, which GetValue and ToString read.
 */
using AlnoNo.Bindings;
using AlnoNo.Services;
using System.Windows.Input;

namespace AlnoNo.ViewModels.DeviceSettings
{
	public class DeviceSettingsDeviceItem
	{
		protected readonly II18NService _i18n;
		public ObservableObject<bool> IsEnabled { get; } = new ObservableObject<bool>(true);

		public DeviceSettingsDeviceItem(II18NService i18n)
		{
			_i18n = i18n;
		}

		public ICommand Command { get; set; }
		public string Text { get; set; }
		public ObservableObject<object> Value { get; set; }

		/// <summary>
		/// Returns defaultValue when Value is null, holds null, or holds something that is not a
		/// TValue.
		/// </summary>
		public TValue GetValue<TValue>(TValue defaultValue = default(TValue))
		{
			if (Value?.Value is TValue v)
			{
				return v;
			}
			else
			{
				return defaultValue;
			}
		}

		public override string ToString()
		{
			// Shows an empty string when there is no value.
			return (Value?.Value ?? string.Empty).ToString();
		}
	}
}
