/*
 * One parsed switch: a name, and a value that is null when the switch got none.
 */
namespace Devart.Shell.Core.CommandLine
{
	public class CommandLineOption : ICommandLineOption
	{
		public CommandLineOption (string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; }

		public string Value { get; }
	}
}
