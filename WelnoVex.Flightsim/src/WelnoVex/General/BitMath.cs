using System;

namespace WelnoVex.General
{
    /// <summary>
    /// Reads bit fields out of packed BGL values. Bits are numbered from the least significant
    /// bit (0) upward, and byte arrays are little-endian, as the BGL files store them.
    /// </summary>
    public static class BitMath
    {
        /// <summary>
        /// The value held in bits startBit to endBit (both included) of data, shifted down to bit 0;
        /// bits 11 to 31 of a packed ident and region dword give the ident.
        /// </summary>
        public static uint Unpack(uint data, int startBit, int endBit)
        {
            return (uint)Field(data, startBit, endBit - startBit + 1);
        }

        /// <summary>
        /// The value held in bits startBit to endBit (both included) of data, sign-extended from
        /// bit endBit and handed out as 32 bits (a 2-bit field of 3 gives 0xFFFFFFFF, -1 as an int).
        /// </summary>
        public static uint Unpack(int data, int startBit, int endBit)
        {
            return (uint)((data << (31 - endBit)) >> (31 - endBit + startBit));
        }

        /// <summary>
        /// The value held in bits startBit to endBit (both included) of data, sign-extended from
        /// bit endBit.
        /// </summary>
        public static int Unpack(short data, int startBit, int endBit)
        {
            return (int)Unpack((int)data, startBit, endBit);
        }

        /// <summary>
        /// The value held in bits startBit to endBit (both included) of data, sign-extended from
        /// bit endBit.
        /// </summary>
        public static int Unpack(byte data, int startBit, int endBit)
        {
            return (int)Unpack((int)data, startBit, endBit);
        }

        /// <summary>
        /// The value of the length bits of data that start at startBit.
        /// </summary>
        public static int Extract(byte data, int startBit, int length)
        {
            return (int)Field(data, startBit, length);
        }

        /// <summary>
        /// The value of the length bits that start at startBit, counting through the bytes of data
        /// as one little-endian number (up to eight bytes): bit 8 is bit 0 of data[1].
        /// </summary>
        public static int Extract(byte[] data, int startBit, int length)
        {
            ulong value = 0;
            for (int i = Math.Min(data.Length, 8) - 1; i >= 0; i--)
            {
                value = (value << 8) | data[i];
            }
            return (int)Field(value, startBit, length);
        }

        /// <summary>
        /// The value held in bits startBit to endBit (both included) of data.
        /// </summary>
        public static int Bits2Int(int data, int startBit, int endBit)
        {
            return (int)Unpack((uint)data, startBit, endBit);
        }

        /// <summary>
        /// Copies length bytes of source, starting at start, into a new array.
        /// </summary>
        public static byte[] CopySubArray(byte[] source, int start, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(source, start, result, 0, length);
            return result;
        }

        private static ulong Field(ulong data, int startBit, int length)
        {
            ulong mask = length >= 64 ? ulong.MaxValue : (1UL << length) - 1;
            return (data >> startBit) & mask;
        }
    }
}
