/*
 * An ordered collection of setting entries that attaches to each entry's change events on insert
 * and detaches them on removal. Any change sets HasChanged, and expert-mode, location and astro
 * changes are re-raised as typed events. SettingEntry<TValue> fetches its SettingData lazily
 * through a getter delegate, caches it, forwards its change events and writes back through a
 * setter delegate. Reset drops that cache so the next access fetches again. Basic and Advanced are
 * cached filtered views that insertion clears and removal trims. SettingsHeader is a fixed-text
 * row with no selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Components.Settings.Types;

namespace AlnoNo.Components.Settings
{
	#region Collection

	public class SettingEntries : Collection<SettingEntry>
	{
		public event EventHandler<bool> ExpertModeChanged;
		public event EventHandler<City> LocationChanged;
		public event EventHandler<AstroSetting> AstroChanged;
		public bool IsExpertMode
		{
			get
			{
				var setting = this.FirstOrDefault(x => x.Id == SettingId.ExpertMode);
				// If there is no ExpertMode entry, or it is not a bool entry, expert mode counts
				// as on.
				return (setting as SettingEntry<bool>)?.GetValue().Value ?? true;
			}
		}

		public OffsetType OffsetType
		{
			get
			{
				var setting = this.FirstOrDefault(x => x.Id == SettingId.OffsetType);
				return (setting as SettingEntry<OffsetType>)?.GetValue().Value ?? OffsetType.Off;
			}
		}

		#region Internals

		private List<SettingEntry> _advanced;

		public IReadOnlyList<SettingEntry> Advanced
		{
			get
			{
				// Built on first read and set back to null by InsertItem and ClearItems, so the
				// next read rebuilds it from the current items.
				if(_advanced == null)
					_advanced = this.Where(x => x.IsAdvanced).ToList();
				return _advanced;
			}
		}

		private List<SettingEntry> _basic;

		public IReadOnlyList<SettingEntry> Basic
		{
			get
			{
				if(_basic == null)
					_basic = this.Where(x => !x.IsAdvanced).ToList();
				return _basic;
			}
		}

		public bool HasChanged { get; set; }

		#endregion

		#region Helpers

		public T FirstOrDefaultSetting<T>(SettingId id)
			where T : SettingEntry
		{
			return this.Where(s => s.Id == id).FirstOrDefault() as T;
		}

		public SettingEntry FirstOrDefaultSetting(SettingId id)
		{
			return FirstOrDefaultSetting<SettingEntry>(id);
		}

		public void AddIfNotNull(SettingEntry entry)
		{
			if(entry != null)
			{
				Add(entry);
			}
		}

		#endregion

		protected override void ClearItems()
		{
			// Removing items one at a time from the end sends each through RemoveItem, so its
			// handlers are detached and it is reset; base.ClearItems alone would skip both steps.
			for(var i = Count - 1; i >= 0; i--)
				RemoveItem(i);
			base.ClearItems();
			_basic = null;
			_advanced = null;
		}

		public void Reset()
		{
			foreach(var setting in this)
				setting.Reset();
		}

		public void Refresh(Func<SettingId, bool> selector = null)
		{
			foreach(var setting in this)
			{
				// With no selector, every entry is refreshed. Reset drops the cached data, and
				// reading AsText goes through GetValue, which fetches fresh data and attaches the
				// change handler again.
				if(selector?.Invoke(setting.Id) ?? true)
				{
					setting.Reset();
					setting.AsText();
				}
			}
		}

		protected override void InsertItem(int index, SettingEntry item)
		{
			base.InsertItem(index, item);
			// Reading item.Id already fetches the entry's data. For SummerTime and ControlInput,
			// the handler goes on a nested field's ValueChanged rather than on the entry itself.
			item.ValueChanged += OnValueChanged;
			if(item.Id == SettingId.ExpertMode)
			{
				item.ValueChanged += OnExpertModeValueChanged;
			}
			else if(item.Id == SettingId.Location)
			{
				item.ValueChanged += OnLocationValueChanged;
			}
			else if(item.Id == SettingId.Astro)
			{
				item.ValueChanged += OnAstroValueChanged;
			}
			else if(item.Id == SettingId.SummerTime)
			{
				(item as SettingEntry<SummerTimeSetting>).Value.Type.ValueChanged += OnSummerTimeTypeValueChanged;
			}
			else if(item.Id == SettingId.ControlInput)
			{
				(item as SettingEntry<ControlInputSetting>).Value.Function.ValueChanged += OnControlInputFunctionValueChanged;
			}
			// Only the view the item belongs to is invalidated.
			if(item.IsAdvanced)
				_advanced = null;
			else
				_basic = null;
		}

		protected override void RemoveItem(int index)
		{
			// The branches must mirror InsertItem so that each handler added there is removed
			// here.
			var item = this[index];
			item.ValueChanged -= OnValueChanged;
			if(item.Id == SettingId.ExpertMode)
			{
				item.ValueChanged -= OnExpertModeValueChanged;
			}
			else if(item.Id == SettingId.Location)
			{
				item.ValueChanged -= OnLocationValueChanged;
			}
			else if(item.Id == SettingId.Astro)
			{
				item.ValueChanged -= OnAstroValueChanged;
			}
			else if(item.Id == SettingId.SummerTime)
			{
				(item as SettingEntry<SummerTimeSetting>).Value.Type.ValueChanged -= OnSummerTimeTypeValueChanged;
			}
			else if(item.Id == SettingId.ControlInput)
			{
				(item as SettingEntry<ControlInputSetting>).Value.Function.ValueChanged -= OnControlInputFunctionValueChanged;
			}
			base.RemoveItem(index);
			// The cached views are trimmed in place instead of rebuilt. The final Reset releases
			// the entry's cached data and its handler on that data.
			if(item.IsAdvanced)
				_advanced?.Remove(item);
			else
				_basic?.Remove(item);
			item.Reset();
		}

		private void OnExpertModeValueChanged(ISettingData sender)
		{
			// A SettingEntry<bool> sender arrives when the entry itself was set; a nested data
			// sender arrives through the forwarded sub-change. Only in the second case does
			// turning expert mode off force the ControlInput function to Off and refresh it.
			if(sender is SettingEntry<bool> entry)
			{
				ExpertModeChanged?.Invoke(this, (bool)entry.GetValue());
			}
			else
			{
				if(sender is ISettingData<bool> valueSetting)
				{
					ExpertModeChanged?.Invoke(this, valueSetting.Value);
					if(!valueSetting.Value)
					{
						var control = FirstOrDefaultSetting(SettingId.ControlInput) as SettingEntry<ControlInputSetting>;
						if(control != null)
						{
							control.Value.Function.Value = ControlTypeFunctionType.Off;
							control.GetValue().ValueRefresh();
						}
					}
				}
			}
		}

		private void OnLocationValueChanged(ISettingData sender)
		{
			if(sender is SettingEntry<City> entry)
			{
				LocationChanged?.Invoke(this, (City)entry.GetValue());
			}
			else
			{
				if(sender is ISettingData<City> valueSetting)
				{
					LocationChanged?.Invoke(this, valueSetting.Value);
				}
			}
		}

		private void OnAstroValueChanged(ISettingData sender)
		{
			if(sender is SettingEntry<AstroSetting> entry)
			{
				AstroChanged?.Invoke(this, (AstroSetting)entry.GetValue());
			}
			else
			{
				if(sender is ISettingData<AstroSetting> valueSetting)
				{
					AstroChanged?.Invoke(this, valueSetting.Value);
				}
			}
		}

		private void OnSummerTimeTypeValueChanged(ISettingData sender)
		{
			// Changing the summer-time type refreshes Year, FromDate and ToDate, so those
			// dependent fields re-evaluate against the new type.
			var setting = FirstOrDefaultSetting(SettingId.SummerTime) as SettingEntry<SummerTimeSetting>;
			if(setting != null)
			{
				setting.Value.Year.ValueRefresh();
				setting.Value.FromDate.ValueRefresh();
				setting.Value.ToDate.ValueRefresh();
			}
		}

		private void OnControlInputFunctionValueChanged(ISettingData sender)
		{
			var setting = FirstOrDefaultSetting(SettingId.ControlInput) as SettingEntry<ControlInputSetting>;
			if(setting != null)
			{
				setting.Value.Delay.ValueRefresh();
			}
		}

		private void OnValueChanged(ISettingData sender)
		{
			// Nothing in this class clears the flag; it stays true until a caller sets it back to
			// false.
			HasChanged = true;
		}
	}

	#endregion

	/// <summary>
	/// Base for collection rows. IsAdvanced is fixed at construction and decides whether the row
	/// lands in the Basic or the Advanced view.
	/// </summary>
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public abstract class SettingEntry : ISettingData
	{
		public abstract SettingId Id { get; set; }
		public abstract Func<string> AsText { get; set; }
		public abstract ChangeType ChangeType { get; }
		public abstract SelectType SelectType { get; }
		public abstract void Apply();
		public abstract void Reset();

		public event ValueChangedEventHandler ValueChanged;

		protected SettingEntry(bool isAdvanced)
		{
			IsAdvanced = isAdvanced;
		}

		public string Name { get; set; }
		public bool IsAdvanced { get; }
		public Func<bool> IsEnabled => () => true;
		public Func<bool> IsChecked => () => false;
		public bool HasValueChanged { get; set; }

		/// <summary>
		/// A null sender means this entry was set directly, so HasValueChanged is marked. A
		/// forwarded change from nested data passes through without marking it.
		/// </summary>
		protected virtual void OnValueChanged(ISettingData sender = null)
		{
			if(sender == null)
				HasValueChanged = true;
			ValueChanged?.Invoke(sender ?? this);
		}

		public virtual string DebuggerDisplay()
		{
			return $"{GetType().Name}({Id})";
		}
	}

	/// <summary>SettingEntry with Delegate Value.</summary>
	public class SettingEntry<TValue> : SettingEntry, ISettingData<TValue>
	{
		/// <summary>
		/// _value caches the fetched data. _asText keeps the text function across Reset, so
		/// refetched data that has no text function gets it back.
		/// </summary>
		private SettingData<TValue> _value;
		private Func<string> _asText;
		private readonly Func<SettingData<TValue>> _getValue;
		private readonly Action<TValue> _setValue;

		public SettingEntry(Func<SettingData<TValue>> getValue, Action<TValue> setValue, bool isAdvanced = false)
			: base(isAdvanced)
		{
			_getValue = getValue;
			_setValue = setValue;
		}

		public override void Apply()
		{
			// Writes the current data value back through the setter delegate, which also raises
			// ValueChanged, then clears the data's change flag.
			SetValue((TValue)GetValue());
			if(_value != null)
				_value.HasValueChanged = false;
		}

		public override void Reset()
		{
			if(_value != null)
			{
				_value.ValueChanged -= OnSubValueChanged;
				if(_value.AsText != null)
					_asText = _value.AsText;
				_value = null;
			}
		}

		/// <summary>
		/// These overrides read through GetValue, so touching any of them fetches the data if it is
		/// not cached.
		/// </summary>
		public override SettingId Id { get => GetValue().Id; set => GetValue().Id = value; }
		public override ChangeType ChangeType => GetValue().ChangeType;
		public override SelectType SelectType => GetValue().SelectType;

		public override Func<string> AsText
		{
			get => GetValue().AsText;
			set => GetValue().AsText = value;
		}

		public SettingData<TValue> GetValue()
		{
			if(_value == null)
			{
				_value = _getValue();
				_value.ValueChanged += OnSubValueChanged;
				if(_value.AsText == null)
					_value.AsText = _asText;
			}
			return _value;
		}

		public void SetValue(TValue value)
		{
			// The setter delegate runs first, then the cached data is updated. The event then
			// fires with a null sender, which sets HasValueChanged here and HasChanged on the
			// owning collection.
			_setValue(value);
			GetValue().Value = value;
			OnValueChanged();
		}

		public TValue Value
		{
			get => (TValue)GetValue();
			set => SetValue(value);
		}

		public override string ToString()
		{
			// The text function takes precedence; the data's own ToString is used only when AsText
			// returns null.
			return AsText?.Invoke() ?? GetValue().ToString();
		}

		private void OnSubValueChanged(ISettingData settingData)
		{
			OnValueChanged(settingData);
		}
	}

	/// <summary>SettingEntry Header text.</summary>
	public class SettingsHeader : ISettingData
	{
		private readonly string _text;

		public SettingsHeader(string text)
		{
			_text = text;
		}

		/// <summary>
		/// The setter discards its value, so a header always reports Header. ValueChanged is never
		/// raised by this class.
		/// </summary>
		public SettingId Id { get => SettingId.Header; set { } }

		public ChangeType ChangeType => ChangeType.Normal;

		public SelectType SelectType => SelectType.None;

		public Func<string> AsText => () => _text;

		public Func<bool> IsEnabled => null;

		public Func<bool> IsChecked => null;

		public string Name => null;

		public bool HasValueChanged => false;

		public event ValueChangedEventHandler ValueChanged;
	}
}
