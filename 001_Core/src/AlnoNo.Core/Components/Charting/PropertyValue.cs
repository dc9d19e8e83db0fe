/*
 * Immutable chart property value, paired with an accumulated value and a data type.
 */
namespace AlnoNo.Core.Components.Charting
{
	public class PropertyValue<TNumber>
	{
		public PropertyValue(TNumber value, TNumber accumulated, PropertyDataType type)
		{
			Accumulated = accumulated;
			Value = value;
			Type = type;
		}

		public TNumber Accumulated { get; }

		public TNumber Value { get; }

		public PropertyDataType Type { get; }
	}
}
