using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelnoVex.Flightsim.Common
{
    /// <summary>
    /// Text and file helpers of the library.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// True when value occurs anywhere in list, for example "CF-" in "CD-CF-CR-".
        /// </summary>
        public static bool ContainsString(string list, string value)
        {
            return list.Contains(value);
        }

        /// <summary>
        /// The MD5 checksum of the file's bytes as 32 lower-case hex digits.
        /// </summary>
        public static string CalculateMD5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(stream))
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
