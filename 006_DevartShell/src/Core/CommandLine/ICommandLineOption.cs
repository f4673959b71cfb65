namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// One switch of a command line: /name or /name:value.
	/// </summary>
	public interface ICommandLineOption
	{
		string Name { get; }

		string Value { get; }
	}
}
