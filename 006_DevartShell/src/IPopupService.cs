using System;
using System.Drawing;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell
{
	/// <summary>
	/// Context menus: the popup of a command target (a popup provider) for the objects given, and the provider that
	/// makes the popup of a kind of object.
	/// </summary>
	public interface IPopupService
	{
		void ShowPopup(Point screenPoint, object instance, ICommandTarget target);

		IPopupProvider GetPopupProvider(Type objectType);
	}
}
