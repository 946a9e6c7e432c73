/*
 * Helpers that copy integers into byte buffers and pull flags and bit fields out of integers.
 */
using System;

namespace Mivavan
{
    #region Toolbox
    static class Toolbox
    {
        /// <summary>
        /// Copies the four bytes to offset in the machine's byte order, which is little-endian on
        /// x86 and x64; dest must hold offset+4 bytes.
        /// </summary>
        public static void ToBytes(UInt32 src, ref byte[] dest, Int16 offset)
        {
            byte[] b = BitConverter.GetBytes(src);
            Buffer.BlockCopy(b, 0, dest, offset, 4);
        }

        public static void ToBytes(UInt16 src, ref byte[] dest, Int16 offset)
        {
            byte[] b = BitConverter.GetBytes(src);
            Buffer.BlockCopy(b, 0, dest, offset, 2);
        }

        public static void ToBytes(Int16 src, ref byte[] dest, Int16 offset)
        {
            byte[] b = BitConverter.GetBytes(src);
            Buffer.BlockCopy(b, 0, dest, offset, 2);
        }

        /// <summary>
        /// True when any bit of mask is set in b.
        /// </summary>
        public static bool ReturnBool(byte b, byte mask)
        {
            if ((b & mask) != 0)
                return true;
            else
                return false;
        }

        public static bool ReturnBool(UInt32 b, UInt32 mask)
        {
            if ((b & mask) != 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shifts off the low start bits and keeps the next count bits. For src 0x2C, start 2 and
        /// count 3: 0x2C &gt;&gt; 2 is 0x0B, and 0x0B &amp; 7 is 3.
        /// </summary>
        public static UInt16 BitsToUInt16(byte src, UInt16 start, UInt16 count)
        {
            return (UInt16)((src >> start) & ((1 << count) - 1));
        }

        public static UInt16 BitsToUInt16(UInt32 src, UInt16 start, UInt16 count)
        {
            return (UInt16)((src >> start) & ((1 << count) - 1));
        }
    }
    #endregion
}
