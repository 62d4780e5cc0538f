// Stand-in for Gibraltar's StringReference (string sharing from the Loupe logging library): equal
// strings are handed back as one shared instance.
namespace Gibraltar
{
    /// <summary>
    /// Shares one instance among equal strings.
    /// </summary>
    public static class StringReference
    {
        /// <summary>
        /// The shared instance equal to value (null stays null).
        /// </summary>
        public static string GetReference(string value)
        {
            return value == null ? null : string.Intern(value);
        }
    }
}
