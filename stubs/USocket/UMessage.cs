// Stand-in for the socket library's message (USocket.Messages.UMessage): a binary message written and
// read field by field. Numbers are little-endian; a string is its UTF-8 byte count as an int32
// followed by the bytes. Not the real library.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace USocket.Messages
{
    public class UMessage
    {
        byte[] buffer;
        int length;
        int position;

        /// <summary>An empty message to write into.</summary>
        public UMessage()
        {
            buffer = new byte[64];
        }

        /// <summary>A message over a copy of data, to read from its start.</summary>
        public UMessage(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            buffer = (byte[])data.Clone();
            length = data.Length;
        }

        /// <summary>The number of bytes in the message.</summary>
        public int Length
        {
            get { return length; }
        }

        /// <summary>Where the next Read… starts, 0 to Length.</summary>
        public int Position
        {
            get { return position; }
            set
            {
                if (value < 0 || value > length)
                    throw new ArgumentOutOfRangeException(nameof(value));
                position = value;
            }
        }

        /// <summary>A copy of all the bytes written, whatever has been read.</summary>
        public byte[] ToArray()
        {
            byte[] copy = new byte[length];
            Array.Copy(buffer, copy, length);
            return copy;
        }

        // ---- writing (appends at the end) ----

        public void WriteByte(byte value)
        {
            Reserve(1)[0] = value;
        }

        public void WriteuShort(ushort value)
        {
            BinaryPrimitives.WriteUInt16LittleEndian(Reserve(2), value);
        }

        public void WriteUInt(uint value)
        {
            BinaryPrimitives.WriteUInt32LittleEndian(Reserve(4), value);
        }

        public void WriteLong(long value)
        {
            BinaryPrimitives.WriteInt64LittleEndian(Reserve(8), value);
        }

        /// <summary>Writes the UTF-8 byte count as an int32, then the bytes; null is written as "".</summary>
        public void WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            BinaryPrimitives.WriteInt32LittleEndian(Reserve(4), bytes.Length);
            bytes.CopyTo(Reserve(bytes.Length));
        }

        // ---- reading (from Position on) ----

        public byte ReadByte()
        {
            return Take(1)[0];
        }

        public ushort ReaduShort()
        {
            return BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
        }

        public uint ReadUInt()
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(Take(4));
        }

        public long ReadLong()
        {
            return BinaryPrimitives.ReadInt64LittleEndian(Take(8));
        }

        public string ReadString()
        {
            int count = BinaryPrimitives.ReadInt32LittleEndian(Take(4));
            if (count < 0)
                throw new InvalidDataException("UMessage: negative string length " + count);
            return Encoding.UTF8.GetString(Take(count));
        }

        // ---- helpers ----

        Span<byte> Reserve(int count)
        {
            if (length + count > buffer.Length)
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, length + count));
            Span<byte> span = new Span<byte>(buffer, length, count);
            length += count;
            return span;
        }

        ReadOnlySpan<byte> Take(int count)
        {
            if (count > length - position)
                throw new EndOfStreamException("UMessage: reading " + count + " bytes at " + position + " of " + length);
            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(buffer, position, count);
            position += count;
            return span;
        }
    }
}
