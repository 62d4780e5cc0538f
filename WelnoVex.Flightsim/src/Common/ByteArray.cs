using System;

namespace WelnoVex.Flightsim.Common
{
    /// <summary>
    /// Cuts the byte blocks that the record decoders hand to their child records.
    /// </summary>
    public static class ByteArray
    {
        /// <summary>
        /// A block with no bytes, for objects built without record data.
        /// </summary>
        public static readonly byte[] Empty = new byte[0];

        /// <summary>
        /// Copies length bytes of source, starting at start, into a new array.
        /// </summary>
        public static byte[] Get(byte[] source, int start, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(source, start, result, 0, length);
            return result;
        }
    }
}
