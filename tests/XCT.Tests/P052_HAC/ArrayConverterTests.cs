/*
 * These tests reach the ArrayConverter type by reflection through the assembly of Hardware. Call
 * picks a static overload by the runtime types of its arguments and unwraps
 * TargetInvocationException, so assertions see the converter's own exceptions.
 */
using System;
using System.Reflection;
using DORSAVEL.XCT.HAC.Project;
using Xunit;

namespace XCT.Tests.P052_HAC
{
    public class ArrayConverterTests
    {
        private static readonly Type Converter = typeof(Hardware).Assembly.GetType("DORSAVEL.XCT.HAC.Project.ArrayConverter");

        private static object Call(string method, params object[] args)
        {
            try
            {
                // The overload is matched on exact runtime types, so a null argument cannot be
                // used here.
                return Converter.GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void LongConversions_CountEightBytesPerValue()
        {
            // Little-endian packing: 0x0807060504030201 yields the bytes 1 to 8, lowest byte
            // first.
            ulong[] longs = { 0x0807060504030201, 0x100F0E0D0C0B0A09 };
            byte[] bytes = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            ushort[] words = { 0x0201, 0x0403, 0x0605, 0x0807, 0x0A09, 0x0C0B, 0x0E0D, 0x100F };

            Assert.Equal(bytes, (byte[])Call("LongToByte", longs));
            Assert.Equal(words, (ushort[])Call("LongToWord", longs));
            Assert.Equal(longs, (ulong[])Call("ByteToLong", bytes));
            Assert.Equal(longs, (ulong[])Call("WordToLong", words));

            // a partial last value is padded with zeros
            Assert.Equal(new ulong[] { 0x0807060504030201, 0x0A09 }, (ulong[])Call("ByteToLong", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }));
            // Three words fill the low 48 bits, 0x0A09 then 0x0807 then 0x0201 from high to low,
            // and the top word is zero.
            Assert.Equal(new ulong[] { 0x0A0908070201 }, (ulong[])Call("WordToLong", new ushort[] { 0x0201, 0x0807, 0x0A09 }));
        }

        [Fact]
        public void CopyBuffer_FromStartIndex_CopiesTheRestOfTheSource()
        {
            MethodInfo copy = Converter.GetMethod("CopyBuffer", new[] { typeof(byte[]), typeof(byte[]), typeof(int), typeof(int).MakeByRefType() });
            // Invoke writes the by-ref int back into args, so the updated value is read from
            // args[3].
            object[] args = { new byte[] { 1, 2, 3, 4, 5 }, new byte[6], 2, 1 };
            copy.Invoke(null, args);
            // Source elements from index 2 on (3, 4, 5) land at destination index 1, and the ref
            // index moves from 1 to 4.
            Assert.Equal(new byte[] { 0, 3, 4, 5, 0, 0 }, (byte[])args[1]);
            Assert.Equal(4, (int)args[3]);
        }
    }
}
