using System;
using System.IO;
using WelnoVex.General.Messaging;

namespace WelnoVex.General.IO
{
    /// <summary>
    /// Checks that paths and files can be reached before they are used.
    /// </summary>
    public static class CheckFileIO
    {
        /// <summary>
        /// True when the share of a network path such as \\server\share\folder can be reached.
        /// </summary>
        public static bool NetworkPathIsAvailable(string path)
        {
            return Directory.Exists(Path.GetPathRoot(path));
        }

        /// <summary>
        /// OK when the file can be opened for reading alongside other readers, otherwise an Error
        /// giving the reason.
        /// </summary>
        public static MessageArgs OKToReadFile(string file)
        {
            try
            {
                using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                }
            }
            catch (Exception e)
            {
                return new MessageArgs(MessageType.Error, file + " cannot be read", e.Message);
            }
            return new MessageArgs(MessageType.OK, file + " can be read", string.Empty);
        }
    }
}
