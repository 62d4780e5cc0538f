using System.Collections.Generic;
using SystemWrapper.IO;
using WelnoVex.General.Messaging;

namespace WelnoVex.General.Interfaces
{
    /// <summary>
    /// Reads, writes and backs up the file that holds a repository's records.
    /// </summary>
    public interface IDatRepositoryPersist<T>
    {
        /// <summary>
        /// The file the records come from.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Reads the records from FileName.
        /// </summary>
        List<T> LoadRepository();

        /// <summary>
        /// Writes the records to fileName through fileManager.
        /// </summary>
        void SaveRepository(IFileWrap fileManager, string fileName, List<T> repository);

        /// <summary>
        /// Backs FileName up and reports the outcome.
        /// </summary>
        MessageArgs BackUp();
    }
}
