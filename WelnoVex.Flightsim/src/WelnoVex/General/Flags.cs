using System;
using ProtoBuf;

namespace WelnoVex.General
{
    /// <summary>
    /// Reads and writes single bits of packed BGL flag values. Bit 0 is the least significant bit.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Flags
    {
        /// <summary>
        /// True when the given bit of data is set.
        /// </summary>
        public bool Get(int data, int bit)
        {
            return ((data >> bit) & 1) == 1;
        }

        /// <summary>
        /// Sets or clears the given bit of data, leaving the other bits as they are.
        /// </summary>
        public void Set(ref byte data, int bit, bool value)
        {
            if (value)
            {
                data = (byte)(data | (1 << bit));
            }
            else
            {
                data = (byte)(data & ~(1 << bit));
            }
        }
    }
}
