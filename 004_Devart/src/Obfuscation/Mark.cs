/*
 * Holds an internal counter that SomeMethod raises by one on each call.
 */
namespace Obfuscation
{
	public class Mark
	{
		internal int number15;

		public void SomeMethod()
		{
			++number15;
		}
	}
}
