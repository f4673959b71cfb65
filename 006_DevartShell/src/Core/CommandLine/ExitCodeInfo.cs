/*
 * Pairs a process exit code with a description of its meaning.
 */
namespace Devart.Shell.Core.CommandLine
{
	public class ExitCodeInfo
	{
		public ExitCodeInfo (int code, string description)
		{
			Code = code;
			Description = description;
		}

		public int Code { get; }

		public string Description { get; }
	}
}
