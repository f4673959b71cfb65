using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell
{
	/// <summary>
	/// The command service, and the output panes: without an output window the panes write to the console.
	/// </summary>
	public static partial class ServiceManager
	{
		public static ICommandService Commands
		{
			get { return TryGetService<ICommandService>(); }
		}

		public static IOutputService Output
		{
			get { return TryGetService<IOutputService>() ?? ConsoleOutputService.Instance; }
		}
	}
}
