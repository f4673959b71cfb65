using System;

namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>
	/// A drop-down list command: its handler says how its items are loaded and which is chosen.
	/// </summary>
	public interface IListCommand : ICommand
	{
		Action<IListCommandLoadParams> LoadAction { get; set; }

		object SelectedItem { get; set; }
	}
}
