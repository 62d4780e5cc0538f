using System;

namespace WelnoVex.General
{
    /// <summary>
    /// Text helpers shared by the library and the program.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// One field of input split at separator. Fields count from 1; 0 also gives the first
        /// field and any number past the last field gives the last one, so for "Title=Addon" the
        /// fields 0 and 999 give the key "Title" and the value "Addon". Input without the
        /// separator is its own only field.
        /// </summary>
        public static string NthField(string input, string separator, int fieldNumber)
        {
            string[] fields = input.Split(new[] { separator }, StringSplitOptions.None);
            int field = Math.Max(1, Math.Min(fieldNumber, fields.Length));
            return fields[field - 1];
        }
    }
}
