/*
 * Shows a device clock that keeps ticking locally between device updates. Each value that arrives
 * from outside is stored as a shadow time, and a stopwatch is restarted. A background loop calls
 * Update every 500 ms on the UI thread, which writes the shadow time plus elapsed time back into
 * the bound value. During that write its own change handler is suppressed, so the shadow base
 * stays the last value that came from outside. The loop holds the item only through a weak
 * reference and ends once the item can no longer be resolved.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using AlnoNo.Bindings;
using AlnoNo.Core.Components;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DeviceSettingsDeviceTimeDateItem : DeviceSettingsDeviceItem
    {
        /// <summary>
        /// Last time received from outside; the base that elapsed stopwatch time is added to.
        /// </summary>
        protected DateTime? _shadowDateTime;
        /// <summary>
        /// Set only while Update writes the computed time, so OnValueChanged ignores that write.
        /// </summary>
        protected bool _blockValueChangeEvent;
        protected Stopwatch _stopWatch;

        public DeviceSettingsDeviceTimeDateItem(II18NService i18n)
            : base(i18n)
        {
            _stopWatch = new Stopwatch();
            Task.Run(() => UpdateTask(new WeakReference<DeviceSettingsDeviceTimeDateItem>(this)));
        }

        /// <summary>
        /// Hides the base Value so the change handler moves from the old observable to the new one.
        /// It runs once immediately with the current value, so the shadow time and stopwatch start
        /// without waiting for a change.
        /// </summary>
        public new ObservableObject<object> Value
        {
            get => base.Value;
            set
            {
                if (base.Value != null)
                {
                    base.Value.ValueChanged -= OnValueChanged;
                }

                base.Value = value;

                if (base.Value != null)
                {
                    base.Value.ValueChanged += OnValueChanged;
                    OnValueChanged(base.Value, new ValueChangedEventArgs<object>(null, base.Value.Value));
                }
            }
        }

        public override string ToString()
        {
            if (Value?.Value is DateTime dateTime)
            {
                return $"{dateTime.ToShortDateWithYearString()} {dateTime.ToString("T", DateTimeFormatInfo.InvariantInfo)}";
            }

            return "...";
        }

        protected DateTime? CurrentDateTime
        {
            get => _shadowDateTime;
            set
            {
                _blockValueChangeEvent = true;
                Value?.SetValue(value);
                _blockValueChangeEvent = false;
            }
        }

        protected void OnValueChanged(object sender, ValueChangedEventArgs<object> e)
        {
            if (_blockValueChangeEvent) return;
            _shadowDateTime = (e.NewValue as DateTime?);
            // A null or non-DateTime value clears the shadow and stops the stopwatch, after which
            // Update does nothing.
            if (!_shadowDateTime.HasValue)
            {
                _stopWatch.Stop();
            }
            else
            {
                _stopWatch.Restart();
            }
        }

        public void Update()
        {
            if (!_shadowDateTime.HasValue)
            {
                return;
            }
            // Example: a shadow of 12:00:00 with 1500 ms elapsed writes 12:00:01.5, while the
            // shadow itself stays 12:00:00.
            CurrentDateTime = _shadowDateTime.Value.AddMilliseconds(_stopWatch.ElapsedMilliseconds);
        }

        private static async void UpdateTask(WeakReference<DeviceSettingsDeviceTimeDateItem> reference)
        {
            bool success;
            do
            {
                await Task.Delay(500);

                // The assignment inside the condition ends the loop after the first failed
                // TryGetTarget.
                if (success = reference.TryGetTarget(out var item))
                {
                    Device.RunOnUIThread(item.Update);
                }
            } while (success);
        }
    }
}
