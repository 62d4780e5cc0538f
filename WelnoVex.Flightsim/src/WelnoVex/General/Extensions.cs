using System;

namespace WelnoVex.General
{
    /// <summary>
    /// Display forms of values for the property views.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// "Yes" for true, "No" for false.
        /// </summary>
        public static string YesNo(this bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// Hex form with at least four digits, for example 0x003C.
        /// </summary>
        public static string HexData(this int value)
        {
            return "0x" + value.ToString("X4");
        }

        /// <summary>
        /// Hex form of the word's 16 bits, for example 0x003C.
        /// </summary>
        public static string HexData(this short value)
        {
            return "0x" + value.ToString("X4");
        }

        /// <summary>
        /// The undashed 32-digit form FS9 gives a model guid, the reverse of
        /// FSConvert.ConvertOldGuid: the first four pairs stay, the second and third groups change
        /// places, and the last eight pairs are reversed four at a time.
        /// </summary>
        public static string Fs9(this Guid value)
        {
            string digits = value.ToString("N");
            int[] order = { 0, 1, 2, 3, 6, 7, 4, 5, 11, 10, 9, 8, 15, 14, 13, 12 };
            string result = string.Empty;
            foreach (int pair in order)
            {
                result += digits.Substring(pair * 2, 2);
            }
            return result;
        }
    }
}
