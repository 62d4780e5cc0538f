/*
 * Reports the version of the assembly containing this class, read again from assembly metadata on
 * every property access. Each getter overwrites the shared static field before using it, so the
 * field holds only what the last access loaded.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace WelnoVex.General
{
    public static class CommonLibVersion
    {
        private static Version version = new Version();

        public static string Version
        {
            get
            {
                version = Assembly.GetExecutingAssembly().GetName(false).Version;
                // Major and minor are padded to two digits but build is not, so 1.2.345 gives
                // "01.02.345". The revision is dropped.
                return version.Major.ToString("00", CultureInfo.InvariantCulture) + "." + version.Minor.ToString("00", CultureInfo.InvariantCulture) + "." + version.Build.ToString(CultureInfo.InvariantCulture);
            }
        }

        public static int MajorVersion
        {
            get
            {
                version = Assembly.GetExecutingAssembly().GetName(false).Version;
                return version.Major;
            }
        }

        public static int MinorVersion
        {
            get
            {
                version = Assembly.GetExecutingAssembly().GetName(false).Version;
                return version.Minor;
            }
        }
    }
}
