using System;
using System.Buffers.Binary;
using System.Text;

namespace Util
{
    /// <summary>
    /// Reads table values one after another from a little-endian byte buffer.
    /// </summary>
    public class DataSerializer
    {
        private byte[] data;
        private int position;

        /// <summary>
        /// Setting the buffer starts reading again from its first byte.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set
            {
                data = value;
                position = 0;
            }
        }

        public void Read(out short value)
        {
            value = BinaryPrimitives.ReadInt16LittleEndian(Take(2));
        }

        public void Read(out int value)
        {
            value = BinaryPrimitives.ReadInt32LittleEndian(Take(4));
        }

        public void Read(out float value)
        {
            value = BinaryPrimitives.ReadSingleLittleEndian(Take(4));
        }

        public void Read(out bool value)
        {
            value = Take(1)[0] != 0;
        }

        /// <summary>
        /// A string as BinaryWriter writes it: its UTF-8 byte count in 7-bit groups, then the bytes.
        /// </summary>
        public void Read(out string value)
        {
            int length = 0;
            int shift = 0;
            byte b;
            do
            {
                b = Take(1)[0];
                length |= (b & 0x7F) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            value = Encoding.UTF8.GetString(Take(length));
        }

        private ReadOnlySpan<byte> Take(int count)
        {
            if (position + count > data.Length)
            {
                throw new IndexOutOfRangeException("table data ends at " + data.Length);
            }
            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(data, position, count);
            position += count;
            return span;
        }
    }
}
