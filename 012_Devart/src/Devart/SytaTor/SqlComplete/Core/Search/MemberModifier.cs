/*
 * Declares a member modifier enumeration whose only value is None.
 */
namespace Devart.SytaTor.SqlComplete.Core.Search
{
	public enum MemberModifier
	{
		None
	}
}
