using WelnoVex.General.Messaging;

namespace WelnoVex.General.IO
{
    /// <summary>
    /// Makes backup copies of files.
    /// </summary>
    public interface IBackupFile
    {
        /// <summary>
        /// Copies sourceFile to backupFile and reports the outcome.
        /// </summary>
        MessageArgs FileBackup(string sourceFile, string backupFile);
    }
}
