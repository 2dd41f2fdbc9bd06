/*
 * Path queries that check for network, UNC and rooted paths and whether a directory exists.
 */
namespace VALNEVIK.Huxley.UI.Utilities
{
	public interface IPathHelper
	{
		bool IsNetworkPath(string path);

		bool DirectoryExists(string path);

		bool IsPathUnc(string path);

		bool IsPathRooted(string path);
	}
}
