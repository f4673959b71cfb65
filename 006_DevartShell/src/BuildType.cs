/*
 * Names the kinds of build; the values run from zero in declaration order.
 */
namespace Devart.Shell
{
	public enum BuildType
	{
		Release,
		ReleaseCore,
		Beta,
		Debug
	}
}
