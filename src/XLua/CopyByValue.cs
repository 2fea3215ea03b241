/*
 * Packs primitive values into a native buffer at a byte offset and unpacks them again through
 * xLua's native functions, returning the native call's success flag. Unsigned types reuse the
 * signed call of the same width by casting, which keeps the bits. Decimal is rebuilt from its
 * parts on unpack. IsStruct picks out value types that are neither enums nor primitives.
 */
namespace XLua {
    using System;
    public static class CopyByValue
    {
        public static bool Pack(IntPtr buff, int offset, byte field)
        {
            return LuaDLL.Lua.xlua_pack_int8_t(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out byte field)
        {
            return LuaDLL.Lua.xlua_unpack_int8_t(buff, offset, out field);
        }

        public static bool Pack(IntPtr buff, int offset, sbyte field)
        {
            // The cast keeps the bits in the default unchecked context: -1 is stored as 255, and
            // UnPack casts 255 back to -1.
            return LuaDLL.Lua.xlua_pack_int8_t(buff, offset, (byte)field);
        }
        public static bool UnPack(IntPtr buff, int offset, out sbyte field)
        {
            byte _field;
            var ret = LuaDLL.Lua.xlua_unpack_int8_t(buff, offset, out _field);
            field = (sbyte)_field;
            return ret;
        }

        public static bool Pack(IntPtr buff, int offset, short field)
        {
            return LuaDLL.Lua.xlua_pack_int16_t(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out short field)
        {
            return LuaDLL.Lua.xlua_unpack_int16_t(buff, offset, out field);
        }

        public static bool Pack(IntPtr buff, int offset, ushort field)
        {
            // Example: 65535 is stored as short -1 and read back as 65535.
            return LuaDLL.Lua.xlua_pack_int16_t(buff, offset, (short)field);
        }
        public static bool UnPack(IntPtr buff, int offset, out ushort field)
        {
            short _field;
            var ret = LuaDLL.Lua.xlua_unpack_int16_t(buff, offset, out _field);
            field = (ushort)_field;
            return ret;
        }

        public static bool Pack(IntPtr buff, int offset, int field)
        {
            return LuaDLL.Lua.xlua_pack_int32_t(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out int field)
        {
            return LuaDLL.Lua.xlua_unpack_int32_t(buff, offset, out field);
        }

        public static bool Pack(IntPtr buff, int offset, uint field)
        {
            // Example: 4000000000 is stored as int -294967296 and read back unchanged.
            return LuaDLL.Lua.xlua_pack_int32_t(buff, offset, (int)field);
        }
        public static bool UnPack(IntPtr buff, int offset, out uint field)
        {
            int _field;
            var ret =  LuaDLL.Lua.xlua_unpack_int32_t(buff, offset, out _field);
            field = (uint)_field;
            return ret;
        }

        public static bool Pack(IntPtr buff, int offset, long field)
        {
            return LuaDLL.Lua.xlua_pack_int64_t(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out long field)
        {
            return LuaDLL.Lua.xlua_unpack_int64_t(buff, offset, out field);
        }

        public static bool Pack(IntPtr buff, int offset, ulong field)
        {
            return LuaDLL.Lua.xlua_pack_int64_t(buff, offset, (long)field);
        }
        public static bool UnPack(IntPtr buff, int offset, out ulong field)
        {
            long _field;
            var ret = LuaDLL.Lua.xlua_unpack_int64_t(buff, offset, out _field);
            field = (ulong)_field;
            return ret;
        }

        public static bool Pack(IntPtr buff, int offset, float field)
        {
            return LuaDLL.Lua.xlua_pack_float(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out float field)
        {
            return LuaDLL.Lua.xlua_unpack_float(buff, offset, out field);
        }

        public static bool Pack(IntPtr buff, int offset, double field)
        {
            return LuaDLL.Lua.xlua_pack_double(buff, offset, field);
        }
        public static bool UnPack(IntPtr buff, int offset, out double field)
        {
            return LuaDLL.Lua.xlua_unpack_double(buff, offset, out field);
        }

        /// <summary>
        /// field is a local copy, so passing it by ref leaves the caller's value untouched.
        /// </summary>
        public static bool Pack(IntPtr buff, int offset, decimal field)
        {
            return LuaDLL.Lua.xlua_pack_decimal(buff, offset, ref field);
        }
        public static bool UnPack(IntPtr buff, int offset, out decimal field)
        {
            byte scale, sign;
            int hi32;
            ulong lo64;
            if (!LuaDLL.Lua.xlua_unpack_decimal(buff, offset, out scale, out sign, out hi32, out lo64))
            {
                // An out parameter must be assigned, so a failure yields 0 as well as false.
                field = 0;
                return false; 
            }
            // lo64 is split into the low and middle 32-bit words, bit 0x80 of sign marks a
            // negative value, and scale is the power of ten to divide by. For example, lo64 12345,
            // hi32 0, sign 0x80 and scale 2 give -123.45. A scale above 28 makes the decimal
            // constructor throw.
            field = new decimal((int)(lo64 & 0xffffffff), (int)(lo64 >> 32), hi32, (sign & 0x80) != 0, scale);
            return true;
        }

        public static bool IsStruct(Type type)
        {
            // Examples: int and enums give false; decimal, DateTime and Vector3 give true; string
            // gives false as a reference type.
            return type.IsValueType 
                && !type.IsEnum
                && !type.IsPrimitive;
        }
    }
}
