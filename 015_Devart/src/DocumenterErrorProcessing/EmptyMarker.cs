/*
 * Declares an internal class with only a public parameterless constructor.
 */
namespace DocumenterErrorProcessing
{
	internal class EmptyMarker
	{
		public EmptyMarker()
		{
		}
	}
}
