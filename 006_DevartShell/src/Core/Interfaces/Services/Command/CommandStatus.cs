namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// What a command target did with a command: nothing (the next target is asked) or handled it.
	/// </summary>
	public enum CommandStatus
	{
		NotSupported = 0,
		NotHandled = NotSupported,
		Continue = NotSupported,
		None = NotSupported,
		Handled = 1,
		Executed = Handled,
		Default = Handled,
		InvokeFailed = 2,
		Ignored = NotSupported,
		Rejected = NotSupported,
		Normal = Handled,
		Enabled = Handled,
		Accepted = Handled,
		Zero = Handled
	}
}
