namespace AlnoNo.Core.Components
{
	using System;
	using System.Linq;

	public static class GuidExtension
	{
		/// <summary>
		/// Gets the least significant hash code.
		/// </summary>
		/// <param name="guid">The original <see cref="Guid"/>.</param>
		/// <returns>The least significant hash code.</returns>
		public static long GetLeastSignificantHashCode(this Guid guid)
		{
			// Uses only the last eight bytes of ToByteArray; on little-endian machines, byte 15
			// becomes least significant.
			return BitConverter.ToInt64(guid.ToByteArray().Reverse().ToArray(), 0);
		}
	}
}
