/*
 * Answers file-existence queries for IFileSystem by passing them to File.Exists.
 */
using System.IO;

namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    public class FileSystem : IFileSystem
    {
        public bool Exist(string path)
        {
            return File.Exists(path);
        }
    }
}
