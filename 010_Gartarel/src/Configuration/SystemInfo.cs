/*
 * Declares an empty internal SystemInfo type with a constructor that does nothing.
 */
namespace Gartarel.Configuration
{
	internal class SystemInfo
	{
		public SystemInfo()
		{
		}
	}
}
