/*
 * SetBit and IsBitSet are the one-bit cases of SetBits and GetBits, which mask count bits starting
 * at offset.
 */
namespace AlnoNo.Core.InteropServices
{
    /// <summary>
    /// Reads and writes bit fields of integral values.
    /// </summary>
    public static class BitHelper
    {
        public static int GetBits(int value, int offset, int count)
        {
            // Example: GetBits(0b101100, 2, 3) shifts to 0b1011 and masks with 0b111, giving
            // 0b011, which is 3.
            return (value >> offset) & ((1 << count) - 1);
        }

        public static int SetBits(int value, int offset, int count, int bits)
        {
            var mask = ((1 << count) - 1) << offset;
            // Bits outside the field keep their value, and high bits of the new value that do not
            // fit are cut off by the mask; for example, SetBits(0, 0, 2, 7) gives 3.
            return (value & ~mask) | ((bits << offset) & mask);
        }

        public static bool IsBitSet(int value, int bit)
        {
            return GetBits(value, bit, 1) != 0;
        }

        public static int SetBit(int value, int bit, bool set)
        {
            return SetBits(value, bit, 1, set ? 1 : 0);
        }
    }
}
