/*
 * The shell's visual styles; Light, with value zero, is the default.
 */
namespace Devart.Shell
{
	public enum VisualStyle
	{
		Light,
		Blue,
		Dark
	}
}
