/*
 * Declares a single file-existence query, implemented by FileSystem through File.Exists.
 */
namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    public interface IFileSystem
    {
        bool Exist(string path);
    }
}
