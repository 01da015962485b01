/*
 * Reinterprets raw bytes between byte, 16-bit and 64-bit arrays with Buffer.BlockCopy, so element
 * values follow the machine's byte order. It also appends byte arrays into a larger buffer at a
 * running index. The widening conversions round the element count up and leave the unfilled part
 * of the last element zero; the narrowing ones copy every byte of the source.
 */
using System;

namespace DORSAVEL.XCT.HAC.Project
{
    static class ArrayConverter
    {
        public static ushort[] ByteToWord(byte[] source)
        {
            int inputLength = source.Length;
            int outputLength = 0;
            // An odd byte count rounds up, e.g. 5 bytes give 3 words, and the missing byte of the
            // last word stays zero.
            int remainder = inputLength % 2;
            if (remainder == 0)
            {
                outputLength = inputLength / 2;
            }
            else
            {
                outputLength = (inputLength + 1) / 2;
            }

            ushort[] destination = new ushort[outputLength];
            Buffer.BlockCopy(source, 0, destination, 0, inputLength);
            return destination;
        }

        public static byte[] WordToByte(ushort[] source)
        {
            int inputLength = source.Length;
            // Each word becomes two bytes, so 3 words give 6 bytes, and the byte count passed to
            // BlockCopy equals the destination size.
            int outputLength = inputLength * 2;

            byte[] destination = new byte[outputLength];
            Buffer.BlockCopy(source, 0, destination, 0, outputLength);
            return destination;
        }

        public static ulong[] WordToLong(ushort[] source)
        {
            int inputLength = source.Length;
            int outputLength = 0;
            // Rounds up to whole groups of four words: 6 words leave remainder 2, giving (6 + 4 -
            // 2) / 4 = 2 longs.
            int remainder = inputLength % 4;
            if (remainder == 0)
            {
                outputLength = inputLength / 4;
            }
            else
            {
                outputLength = (inputLength + 4 - remainder) / 4;
            }

            // Each ulong holds four words; only the bytes given are copied, so a partial last
            // element is padded with zeros.
            ulong[] destination = new ulong[outputLength];
            Buffer.BlockCopy(source, 0, destination, 0, inputLength * 2);
            return destination;
        }

        public static ushort[] LongToWord(ulong[] source)
        {
            int inputLength = source.Length;
            int outputLength = inputLength * 4;

            ushort[] destination = new ushort[outputLength];
            // BlockCopy counts bytes: each long gives four words of two bytes, so 2 longs copy 16
            // bytes.
            Buffer.BlockCopy(source, 0, destination, 0, outputLength * 2);
            return destination;
        }

        /// <summary>
        /// Output length is the byte count rounded up to a multiple of 8 then divided by 8;
        /// example: 10 bytes give 2 elements.
        /// </summary>
        public static ulong[] ByteToLong(byte[] source)
        {
            int inputLength = source.Length;
            int remainder         = inputLength % 8;
            int outputLength = 0;

            if (remainder == 0)
            {
                outputLength = inputLength / 8;
            }
            else
            {
                outputLength = (inputLength + 8 - remainder) / 8;
            }

            ulong[] destination = new ulong[outputLength];
            Buffer.BlockCopy(source, 0, destination, 0, inputLength);
            return destination;
        }

        public static byte[] LongToByte(ulong[] source)
        {
            int inputLength = source.Length;
            int outputLength = inputLength * 8;

            byte[] destination = new byte[outputLength];
            Buffer.BlockCopy(source, 0, destination, 0, outputLength);
            return destination;
        }

        /// <summary>
        /// Appends every source byte starting at index and leaves index one past the last byte
        /// written, so repeated calls lay buffers end to end; destination must have room for
        /// source.Length bytes from index.
        /// </summary>
        public static void CopyBuffer(byte[] source, byte[] destination, ref int index)
        {
            for (int i = 0; i < source.Length; ++i)
            {
                destination[index] = source[i];
                ++index;
            }
        }

        /// <summary>
        /// Copies the source bytes from startIndex to its end.
        /// </summary>
        public static void CopyBuffer(byte[] source, byte[] destination, int startIndex, ref int index)
        {
            // With startIndex 3 and a 10-byte source, 7 bytes are copied and index advances by 7;
            // a startIndex at or beyond the length copies nothing.
            for (int i = 0; i < source.Length - startIndex; ++i)
            {
                destination[index] = source[startIndex + i];
                ++index;
            }
        }
    }
}
