using System;
using SystemWrapper.IO;
using WelnoVex.General.Messaging;

namespace WelnoVex.General.IO
{
    /// <summary>
    /// Makes backup copies through a file wrapper, replacing an older backup.
    /// </summary>
    public class BackupFile : IBackupFile
    {
        private readonly IFileWrap fileManager;

        /// <summary>
        /// Copies go through fileManager.
        /// </summary>
        public BackupFile(IFileWrap fileManager)
        {
            this.fileManager = fileManager;
        }

        /// <summary>
        /// Copies sourceFile to backupFile. The result is OK, or an Error that carries the reason
        /// the copy failed.
        /// </summary>
        public MessageArgs FileBackup(string sourceFile, string backupFile)
        {
            try
            {
                fileManager.Copy(sourceFile, backupFile, true);
            }
            catch (Exception e)
            {
                return new MessageArgs(MessageType.Error, sourceFile + " could not be backed up to " + backupFile, e.Message);
            }
            return new MessageArgs(MessageType.OK, sourceFile + " backed up to " + backupFile, string.Empty);
        }
    }
}
