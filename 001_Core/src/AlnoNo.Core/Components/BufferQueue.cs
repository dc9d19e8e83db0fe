using System;

namespace AlnoNo.Core.Components
{
    /// <summary>
    /// A first-in first-out queue of bytes, read by peeking and then clearing what was consumed.
    /// </summary>
    public class BufferQueue
    {
        private byte[] _buffer = new byte[256];
        private int _head;

        public int Length { get; private set; }

        public void Enqueue(byte[] buffer, int offset, int count)
        {
            // Grows or compacts only when the tail would pass the end of the array. The new size
            // is at least double the data held, so 200 held plus 100 added gives 600 bytes; a
            // smaller need keeps the size and only compacts.
            if (_head + Length + count > _buffer.Length)
            {
                var newBuffer = new byte[Math.Max(_buffer.Length, 2 * (Length + count))];
                // Only the bytes still held are moved to the front, which drops the space already
                // cleared.
                Buffer.BlockCopy(_buffer, _head, newBuffer, 0, Length);
                _buffer = newBuffer;
                _head = 0;
            }

            Buffer.BlockCopy(buffer, offset, _buffer, _head + Length, count);
            Length += count;
        }

        /// <summary>
        /// Copies up to <paramref name="count"/> bytes from the head without removing them.
        /// </summary>
        /// <returns>The number of bytes copied.</returns>
        public int Peek(byte[] buffer, int offset, int count)
        {
            // Copies fewer bytes than asked when less is held.
            var peekCount = Math.Min(count, Length);
            Buffer.BlockCopy(_buffer, _head, buffer, offset, peekCount);
            return peekCount;
        }

        /// <summary>
        /// Removes <paramref name="count"/> bytes from the head.
        /// </summary>
        public void Clear(int count)
        {
            var clearCount = Math.Min(count, Length);
            _head += clearCount;
            Length -= clearCount;
            if (Length == 0)
            {
                // Resetting the head when empty lets later writes start at index 0 without
                // copying.
                _head = 0;
            }
        }
    }
}
