/*
 * Keeps a plain-text record of the latest compiler error in one file under the version folder.
 * Clear starts a new record by deleting any old file and writing a header of the current time, a
 * blank line, the title and target version, and another blank line. AddData appends lines after
 * that header, and LoadLastEvent returns the whole text.
 */
using System.IO;

namespace WelnoVex.Flightsim.Helpers
{
    public static class LastCompilerErrorLogger
    {
        private static string lastEventFilePath = Path.Combine(FSEnvironment.VersionFolder,
                                                               "lastRecordedCompilerError.dat");

        public static void Clear()
        {
            if (File.Exists(lastEventFilePath))
            {
                File.Delete(lastEventFilePath);
            }

            AddData(global::System.DateTime.Now.ToString());
            AddData(string.Empty);
            AddData("Version " + FSEnvironment.Title + " " + FSEnvironment.TargetVersion.ToString());
            AddData(string.Empty);
        }

        public static void AddData(string message)
        {
            // True indicates we want appending
            using (var sw = new StreamWriter(lastEventFilePath, true))
            {
                sw.WriteLine(message);
            }
        }

        public static string LoadLastEvent()
        {
            if (!File.Exists(lastEventFilePath))
            {
                // Returned in place of file text when no record has been written since the file
                // was last removed.
                return "Nothing avialable";
            }
            return File.ReadAllText(lastEventFilePath);
        }
    }
}
