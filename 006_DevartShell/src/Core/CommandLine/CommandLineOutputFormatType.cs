/*
 * The formats that command-line output can be written in.
 */
namespace Devart.Shell.Core.CommandLine
{
	public enum CommandLineOutputFormatType
	{
		Console,
		Html
	}
}
