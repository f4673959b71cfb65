/*
 * The kinds of shell directory a caller can choose from.
 */
namespace Devart.Shell
{
	public enum ShellDirectoryType
	{
		UserData,
		Settings,
		PerUserRoaming,
		ShellData
	}
}
