/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace Mivavan
{
	internal class Fourier
	{
		public Fourier()
		{
		}
	}
}
