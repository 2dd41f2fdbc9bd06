/*
 * Direction of a speed test, with Unknown as the default zero value.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public enum SpeedTestType
	{
		Unknown,
		Download,
		Upload
	}
}
