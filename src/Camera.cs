/*
 * Declares an internal class whose only constructor is private and empty.
 */
namespace Mivavan
{
	internal class Camera
	{
		private Camera()
		{
		}
	}
}
