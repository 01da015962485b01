/*
 * Reads and writes the container's binary fields: UTF-16 strings, unsigned integers in the
 * machine's byte order through BitConverter, and raw streams copied in 100 KB chunks.
 */
using System;
using System.IO;

namespace WebInstaller.Common
{
    public static class RwHelper
    {
        public const int MaxBufferSize = 102400; // 100 KB

        /// <summary>
        /// Reads 2-byte chars until a null char, which is consumed but not kept, or until maxLen
        /// chars have been read; at least one char is always read. With maxLen 4, "BSRM" takes 8
        /// bytes and no terminator is consumed.
        /// </summary>
        public static string ReadString(Stream stream, uint? maxLen = null)
        {
            var returnValue = string.Empty;

            while (true)
            {
                var currentChar = BitConverter.ToChar(Read(stream, 2), 0);
                if(currentChar != 0)
                    returnValue += currentChar;
                
                if (maxLen != null)
                    maxLen--;

                if (currentChar == '\0' || (maxLen != null && maxLen <= 0))
                    break;
            }
            return returnValue;
        }

        public static ushort ReadUInt16(Stream stream)
        {
            return BitConverter.ToUInt16(Read(stream, 2), 0);
        }

        public static uint ReadUInt32(Stream stream)
        {
            return BitConverter.ToUInt32(Read(stream, 4), 0);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            return BitConverter.ToUInt64(Read(stream, 8), 0);
        }

        /// <summary>
        /// Makes a single Read call and returns an array of the full requested length.
        /// </summary>
        public static byte[] Read(Stream stream, int bufferLength)
        {
            var value = new Byte[bufferLength];
            stream.Read(value, 0, bufferLength);
            return value;
        }

        /// <summary>
        /// Writes 2 bytes per char plus an optional 2-byte zero terminator, which is the form
        /// ReadString reads back.
        /// </summary>
        public static void WriteString(FileStream containerFs, string data, bool writeNullTerminator = true)
        {
            var buffer = new byte[data.Length * 2];
            Buffer.BlockCopy(data.ToCharArray(), 0, buffer, 0, buffer.Length);
            containerFs.Write(buffer, 0, buffer.Length);
            if (writeNullTerminator)
                containerFs.Write(new byte[2] {0,0}, 0, 2);
        }

        public static void WriteUInt16(FileStream containerFs, ushort value)
        {
            var buffer = BitConverter.GetBytes(value);
            containerFs.Write(buffer, 0, buffer.Length);
        }

        public static void WriteUInt32(FileStream containerFs, uint uint32Value)
        {
            var buffer = BitConverter.GetBytes(uint32Value);
            containerFs.Write(buffer, 0, buffer.Length);
        }

        public static void WriteUInt64(FileStream containerFs, ulong uint64Value)
        {
            var buffer = BitConverter.GetBytes(uint64Value);
            containerFs.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Copies the whole stream from its start, whatever its current position, in chunks of up
        /// to MaxBufferSize; 150000 bytes go out as 102400 and then 47600.
        /// </summary>
        public static void Write(FileStream containerFs, Stream resStream)
        {
            var resourceSize = resStream.Length;
            resStream.Seek(0, SeekOrigin.Begin);
            while (resourceSize > 0)
            {
                var size = resourceSize > MaxBufferSize ? MaxBufferSize : (int)resourceSize;

                var buffer = new byte[size];
                resStream.Read(buffer, 0, size);
                containerFs.Write(buffer, 0, size);
                resourceSize -= size;
            }
        }
    }
}
