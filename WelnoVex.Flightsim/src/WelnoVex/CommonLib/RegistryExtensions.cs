using Microsoft.Win32;

namespace WelnoVex.CommonLib
{
    /// <summary>
    /// Opens registry hives in a chosen 32-bit or 64-bit view, whatever the bitness of the process.
    /// </summary>
    public static class RegistryExtensions
    {
        /// <summary>
        /// The registry view: X86 is the 32-bit view (Wow6432Node on 64-bit Windows), X64 the
        /// native 64-bit view.
        /// </summary>
        public enum RegistryHiveType
        {
            X86,
            X64
        }

        /// <summary>
        /// Opens hive in the view hiveType names.
        /// </summary>
        public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryHiveType hiveType)
        {
            RegistryView view = hiveType == RegistryHiveType.X64 ? RegistryView.Registry64 : RegistryView.Registry32;
            return RegistryKey.OpenBaseKey(hive, view);
        }
    }
}
