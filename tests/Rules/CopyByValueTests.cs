// xLua CopyByValue: every width packed at an offset in unmanaged memory and read back.
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using XLua;
using Xunit;

public class CopyByValueTests
{
    [Fact]
    public void EachWidth_PacksAndUnpacksAtAnOffset()
    {
        // A 64-byte unmanaged buffer, freed in the finally block even when an assert throws
        // partway through.
        IntPtr buff = Marshal.AllocHGlobal(64);
        try
        {
            // Filling every byte with 0xAA lets the check at the end spot any write that lands
            // before the offset.
            for (int i = 0; i < 64; i++) Marshal.WriteByte(buff, i, 0xAA);
            // Offset 3 is not a multiple of 2, 4 or 8, so every width is written and read at an
            // unaligned address.
            const int at = 3;
            // The non-short-circuit & runs both Pack and UnPack, so the out variable is definitely
            // assigned for the Assert.Equal that follows; both calls must return true.
            Assert.True(CopyByValue.Pack(buff, at, (byte)200) & CopyByValue.UnPack(buff, at, out byte u8)); Assert.Equal(200, u8);
            Assert.True(CopyByValue.Pack(buff, at, (sbyte)-100) & CopyByValue.UnPack(buff, at, out sbyte s8)); Assert.Equal(-100, s8);
            Assert.True(CopyByValue.Pack(buff, at, short.MinValue) & CopyByValue.UnPack(buff, at, out short s16)); Assert.Equal(short.MinValue, s16);
            Assert.True(CopyByValue.Pack(buff, at, (ushort)65535) & CopyByValue.UnPack(buff, at, out ushort u16)); Assert.Equal(65535, u16);
            Assert.True(CopyByValue.Pack(buff, at, -123456789) & CopyByValue.UnPack(buff, at, out int s32)); Assert.Equal(-123456789, s32);
            Assert.True(CopyByValue.Pack(buff, at, 4000000000u) & CopyByValue.UnPack(buff, at, out uint u32)); Assert.Equal(4000000000u, u32);
            Assert.True(CopyByValue.Pack(buff, at, long.MinValue + 5) & CopyByValue.UnPack(buff, at, out long s64)); Assert.Equal(long.MinValue + 5, s64);
            Assert.True(CopyByValue.Pack(buff, at, ulong.MaxValue - 1) & CopyByValue.UnPack(buff, at, out ulong u64)); Assert.Equal(ulong.MaxValue - 1, u64);
            Assert.True(CopyByValue.Pack(buff, at, -1.25e-3f) & CopyByValue.UnPack(buff, at, out float f32)); Assert.Equal(-1.25e-3f, f32);
            Assert.True(CopyByValue.Pack(buff, at, Math.PI) & CopyByValue.UnPack(buff, at, out double f64)); Assert.Equal(Math.PI, f64);
            // The decimals span the scales: MaxValue has scale 0, the smallest positive value has
            // scale 28, and the last value has scale 15.
            foreach (decimal value in new[] { -123.45m, decimal.MaxValue, 0.0000000000000000000000000001m, 79228162514264.337593543950335m })
            {
                Assert.True(CopyByValue.Pack(buff, at, value) & CopyByValue.UnPack(buff, at, out decimal dec));
                Assert.Equal(value, dec);
                // Assert.Equal treats 1.0m and 1.00m as equal, so GetBits compares all four ints,
                // including the scale and sign word.
                Assert.Equal(decimal.GetBits(value), decimal.GetBits(dec));   // the scale too
            }
            // The byte just before the offset is still 0xAA; the bytes after the last value
            // written are not checked.
            Assert.Equal(0xAA, Marshal.ReadByte(buff, at - 1));

            // A failed unpack reports false and leaves the value at zero.
            Assert.False(CopyByValue.UnPack(IntPtr.Zero, 0, out decimal none));
            Assert.Equal(0m, none);
            Assert.False(CopyByValue.Pack(IntPtr.Zero, 0, 1u));
        }
        finally
        {
            Marshal.FreeHGlobal(buff);
        }

        // IsStruct is true for non-primitive value types such as decimal and Vector3, and false
        // for a primitive, an enum and a reference type.
        Assert.True(CopyByValue.IsStruct(typeof(decimal)));
        Assert.True(CopyByValue.IsStruct(typeof(Vector3)));
        Assert.False(CopyByValue.IsStruct(typeof(int)));
        Assert.False(CopyByValue.IsStruct(typeof(EventType_Enum)));
        Assert.False(CopyByValue.IsStruct(typeof(string)));
    }
}
