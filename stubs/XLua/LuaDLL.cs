// Stand-in for xLua's native pack/unpack functions (XLua.LuaDLL.Lua, the xlua_pack_* and
// xlua_unpack_* imports that CopyByValue calls). Each writes or reads its value in unmanaged memory at
// buff + offset, in the machine's byte order, and returns true; a null buffer or a negative offset
// returns false and leaves the memory alone. Not the real library.
using System;
using System.Runtime.InteropServices;

namespace XLua.LuaDLL
{
    public static class Lua
    {
        static bool Valid(IntPtr buff, int offset)
        {
            return buff != IntPtr.Zero && offset >= 0;
        }

        // ---- 8 bits ----

        public static bool xlua_pack_int8_t(IntPtr buff, int offset, byte field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteByte(buff, offset, field);
            return true;
        }

        public static bool xlua_unpack_int8_t(IntPtr buff, int offset, out byte field)
        {
            if (!Valid(buff, offset))
            {
                field = 0;
                return false;
            }
            field = Marshal.ReadByte(buff, offset);
            return true;
        }

        // ---- 16 bits ----

        public static bool xlua_pack_int16_t(IntPtr buff, int offset, short field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteInt16(buff, offset, field);
            return true;
        }

        public static bool xlua_unpack_int16_t(IntPtr buff, int offset, out short field)
        {
            if (!Valid(buff, offset))
            {
                field = 0;
                return false;
            }
            field = Marshal.ReadInt16(buff, offset);
            return true;
        }

        // ---- 32 bits ----

        public static bool xlua_pack_int32_t(IntPtr buff, int offset, int field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteInt32(buff, offset, field);
            return true;
        }

        public static bool xlua_unpack_int32_t(IntPtr buff, int offset, out int field)
        {
            if (!Valid(buff, offset))
            {
                field = 0;
                return false;
            }
            field = Marshal.ReadInt32(buff, offset);
            return true;
        }

        // ---- 64 bits ----

        public static bool xlua_pack_int64_t(IntPtr buff, int offset, long field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteInt64(buff, offset, field);
            return true;
        }

        public static bool xlua_unpack_int64_t(IntPtr buff, int offset, out long field)
        {
            if (!Valid(buff, offset))
            {
                field = 0;
                return false;
            }
            field = Marshal.ReadInt64(buff, offset);
            return true;
        }

        // ---- floating point, stored as their bits ----

        public static bool xlua_pack_float(IntPtr buff, int offset, float field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteInt32(buff, offset, BitConverter.SingleToInt32Bits(field));
            return true;
        }

        public static bool xlua_unpack_float(IntPtr buff, int offset, out float field)
        {
            if (!Valid(buff, offset))
            {
                field = 0f;
                return false;
            }
            field = BitConverter.Int32BitsToSingle(Marshal.ReadInt32(buff, offset));
            return true;
        }

        public static bool xlua_pack_double(IntPtr buff, int offset, double field)
        {
            if (!Valid(buff, offset))
                return false;
            Marshal.WriteInt64(buff, offset, BitConverter.DoubleToInt64Bits(field));
            return true;
        }

        public static bool xlua_unpack_double(IntPtr buff, int offset, out double field)
        {
            if (!Valid(buff, offset))
            {
                field = 0d;
                return false;
            }
            field = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(buff, offset));
            return true;
        }

        // ---- decimal: four 32-bit words, flags, hi, lo, mid (16 bytes) ----

        public static bool xlua_pack_decimal(IntPtr buff, int offset, ref decimal dec)
        {
            if (!Valid(buff, offset))
                return false;
            // GetBits gives lo, mid, hi, flags.
            int[] bits = decimal.GetBits(dec);
            Marshal.WriteInt32(buff, offset, bits[3]);
            Marshal.WriteInt32(buff, offset + 4, bits[2]);
            Marshal.WriteInt32(buff, offset + 8, bits[0]);
            Marshal.WriteInt32(buff, offset + 12, bits[1]);
            return true;
        }

        /// <summary>
        /// Reads a packed decimal back as its parts: scale is the power of ten it is divided by (bits
        /// 16-23 of flags), sign is 0x80 for a negative value and 0 otherwise (the top byte of flags),
        /// hi32 the high word and lo64 the middle word above the low word.
        /// </summary>
        public static bool xlua_unpack_decimal(IntPtr buff, int offset, out byte scale, out byte sign, out int hi32, out ulong lo64)
        {
            if (!Valid(buff, offset))
            {
                scale = 0;
                sign = 0;
                hi32 = 0;
                lo64 = 0;
                return false;
            }
            int flags = Marshal.ReadInt32(buff, offset);
            hi32 = Marshal.ReadInt32(buff, offset + 4);
            uint lo = (uint)Marshal.ReadInt32(buff, offset + 8);
            uint mid = (uint)Marshal.ReadInt32(buff, offset + 12);
            scale = (byte)((flags >> 16) & 0xFF);
            sign = (byte)(((uint)flags >> 24) & 0x80);
            lo64 = ((ulong)mid << 32) | lo;
            return true;
        }
    }
}
