/*
 * Holds EmptyBuilder, whose only member is an empty non-inlined constructor.
 */
namespace Placeholders
{
	using System.Runtime.CompilerServices;

	class EmptyBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmptyBuilder() { }
	}
}
