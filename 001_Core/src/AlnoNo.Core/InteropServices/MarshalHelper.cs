using System;
using System.Runtime.InteropServices;

namespace AlnoNo.Core.InteropServices
{
    /// <summary>
    /// Creates marshalled structures and converts them from and to their binary representation.
    /// </summary>
    public static class MarshalHelper
    {
        /// <summary>
        /// Returns a zeroed structure whose fixed-size arrays are all allocated.
        /// </summary>
        public static T New<T>() where T : struct
        {
            return new byte[Marshal.SizeOf<T>()].Convert<T>().Value;
        }

        public static byte[] Convert<T>(this T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf<T>()];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }

        /// <summary>
        /// Returns the structure held by the bytes, or null if there are too few of them.
        /// </summary>
        public static T? Convert<T>(this byte[] bytes) where T : struct
        {
            if (bytes == null || bytes.Length < Marshal.SizeOf<T>())
            {
                return null;
            }

            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
