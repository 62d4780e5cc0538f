// Stand-in for SystemWrapper.IO (wrappers that put System.IO behind interfaces for testing): only the
// members this project calls, each handing on to System.IO.
using System.IO;
using System.Text;

namespace SystemWrapper.IO
{
    /// <summary>
    /// File operations behind an interface.
    /// </summary>
    public interface IFileWrap
    {
        /// <summary>True when the file exists.</summary>
        bool Exists(string path);
        /// <summary>All lines of the file, read with the given encoding.</summary>
        string[] ReadAllLines(string path, Encoding encoding);
        /// <summary>Copies the file, replacing the destination when overwrite is set.</summary>
        void Copy(string sourceFileName, string destFileName, bool overwrite);
    }

    /// <summary>
    /// IFileWrap over System.IO.File.
    /// </summary>
    public class FileWrap : IFileWrap
    {
        /// <summary>True when the file exists.</summary>
        public bool Exists(string path) { return File.Exists(path); }
        /// <summary>All lines of the file, read with the given encoding.</summary>
        public string[] ReadAllLines(string path, Encoding encoding) { return File.ReadAllLines(path, encoding); }
        /// <summary>Copies the file, replacing the destination when overwrite is set.</summary>
        public void Copy(string sourceFileName, string destFileName, bool overwrite) { File.Copy(sourceFileName, destFileName, overwrite); }
    }

    /// <summary>
    /// Directory operations behind an interface.
    /// </summary>
    public interface IDirectoryWrap
    {
        /// <summary>True when the folder exists.</summary>
        bool Exists(string path);
        /// <summary>Paths of the folder's files that match the pattern.</summary>
        string[] GetFiles(string path, string searchPattern);
    }

    /// <summary>
    /// IDirectoryWrap over System.IO.Directory.
    /// </summary>
    public class DirectoryWrap : IDirectoryWrap
    {
        /// <summary>True when the folder exists.</summary>
        public bool Exists(string path) { return Directory.Exists(path); }
        /// <summary>Paths of the folder's files that match the pattern.</summary>
        public string[] GetFiles(string path, string searchPattern) { return Directory.GetFiles(path, searchPattern); }
    }

    /// <summary>
    /// A file's name parts, over System.IO.FileInfo.
    /// </summary>
    public class FileInfoWrap
    {
        private readonly FileInfo info;

        /// <summary>Wraps the file at the given path.</summary>
        public FileInfoWrap(string fileName) { info = new FileInfo(fileName); }
        /// <summary>Full path of the file's folder.</summary>
        public string DirectoryName { get { return info.DirectoryName; } }
        /// <summary>The file's name with extension.</summary>
        public string Name { get { return info.Name; } }
    }
}
