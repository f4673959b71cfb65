using System;

namespace Devart.Shell
{
	public interface IWindowService
	{
		IToolWindow FindToolWindow(Guid id);
	}
}
