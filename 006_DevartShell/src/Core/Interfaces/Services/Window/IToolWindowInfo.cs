using System;
using Devart.Shell.UI;

namespace Devart.Shell.Core.Interfaces.Services.Window
{
	/// <summary>
	/// Describes a tool window a module provides: its id, caption, image and feature, and makes its control.
	/// </summary>
	public interface IToolWindowInfo
	{
		Guid Id { get; }

		string Caption { get; }

		string Feature { get; }

		IToolWindowControl CreateToolWindowControl();
	}
}
