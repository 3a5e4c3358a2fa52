using System;
using System.Text;

namespace Grand
{
    /// <summary>
    /// A growable byte buffer with one position for reading and writing: the byte level under FStream.
    /// </summary>
    public class ArrayStream
    {
        protected byte[] buffer;
        /// <summary>
        /// length counts the valid bytes and may be less than buffer.Length; position never passes
        /// length.
        /// </summary>
        protected int length;
        protected int position;

        public ArrayStream()
        {
            buffer = new byte[256];
        }

        public ArrayStream(byte[] data)
        {
            // Uses the caller's array itself, so writes inside its length change that array until
            // a Reserve replaces it.
            buffer = data ?? new byte[0];
            length = buffer.Length;
        }

        public int ReadByte()
        {
            if (position >= length)
            {
                // Throws at the end rather than returning -1.
                throw new System.IO.EndOfStreamException();
            }
            return buffer[position++];
        }

        public void WriteByte(byte value)
        {
            Reserve(1);
            buffer[position++] = value;
            if (position > length)
            {
                length = position;
            }
        }

        protected byte[] ReadBytes(int count)
        {
            if (count < 0 || position + count > length)
            {
                throw new System.IO.EndOfStreamException();
            }
            byte[] b = new byte[count];
            Array.Copy(buffer, position, b, 0, count);
            position += count;
            return b;
        }

        protected void WriteBytes(byte[] b)
        {
            Reserve(b.Length);
            Array.Copy(b, 0, buffer, position, b.Length);
            position += b.Length;
            if (position > length)
            {
                length = position;
            }
        }

        private void Reserve(int count)
        {
            if (position + count > buffer.Length)
            {
                // Grows at least twofold. For example, a 256-byte buffer with position 250 writing
                // 10 becomes 512; writing 600 at 0 makes it 600.
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, position + count));
            }
        }

        public byte[] ToArray()
        {
            // Only the valid bytes are copied; spare capacity is left out.
            byte[] b = new byte[length];
            Array.Copy(buffer, b, length);
            return b;
        }
    }

    /// <summary>
    /// Little-endian binary records over a byte buffer; text is an Int32 byte count, then the bytes
    /// in the encoding the caller passes.
    /// </summary>
    public class FStream : ArrayStream, IReadObject, IWriteObject
    {
        public FStream()
        {
        }

        public FStream(byte[] data) : base(data)
        {
        }

        private ulong ReadLittle(int size)
        {
            byte[] b = ReadBytes(size);
            ulong v = 0;
            // The last byte read is the most significant. For example, bytes 01 02 give 0x0201 =
            // 513.
            for (int i = size - 1; i >= 0; i--)
            {
                v = (v << 8) | b[i];
            }
            return v;
        }

        private void WriteLittle(ulong v, int size)
        {
            byte[] b = new byte[size];
            for (int i = 0; i < size; i++)
            {
                b[i] = (byte)(v >> (8 * i));
            }
            WriteBytes(b);
        }

        public ushort ReadUInt16() { return (ushort)ReadLittle(2); }
        public uint ReadUInt32() { return (uint)ReadLittle(4); }
        /// <summary>
        /// The narrowing cast keeps the bits, so 0xFFFF reads as -1.
        /// </summary>
        public short ReadInt16() { return (short)ReadLittle(2); }
        public int ReadInt32() { return (int)ReadLittle(4); }
        /// <summary>
        /// The float travels as its Int32 bit pattern; BitConverter is used both ways, so the file
        /// order stays little-endian on any host.
        /// </summary>
        public float ReadFloat() { return BitConverter.ToSingle(BitConverter.GetBytes(ReadInt32()), 0); }
        public double ReadDouble() { return BitConverter.Int64BitsToDouble((long)ReadLittle(8)); }
        public bool ReadBool() { return ReadByte() != 0; }

        public string ReadText(Encoding e)
        {
            // A negative count makes ReadBytes throw EndOfStreamException.
            int count = ReadInt32();
            return e.GetString(ReadBytes(count));
        }

        public T ReadObject<T>() where T : IFileObject, new()
        {
            T value = new T();
            value.Read(this);
            return value;
        }

        public void WriteUInt16(ushort value) { WriteLittle(value, 2); }
        public void WriteUInt32(uint value) { WriteLittle(value, 4); }
        /// <summary>
        /// The cast to ushort keeps the two's-complement bits that ReadInt16 turns back.
        /// </summary>
        public void WriteInt16(short value) { WriteLittle((ushort)value, 2); }
        public void WriteInt32(int value) { WriteLittle((uint)value, 4); }
        public void WriteFloat(float value) { WriteInt32(BitConverter.ToInt32(BitConverter.GetBytes(value), 0)); }
        public void WriteDouble(double value) { WriteLittle((ulong)BitConverter.DoubleToInt64Bits(value), 8); }
        public void WriteBool(bool value) { WriteByte((byte)(value ? 1 : 0)); }

        public void WriteText(string s, Encoding e)
        {
            // Null is written as empty text and reads back as "".
            byte[] b = e.GetBytes(s ?? "");
            WriteInt32(b.Length);
            WriteBytes(b);
        }

        public void WriteObject<T>(T value) where T : IFileObject, new()
        {
            value.Write(this);
        }
    }
}
