using System;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Takes the errors met while a repository is filled; true when the error was handled and the filling goes on.
	/// </summary>
	public interface ICategorizedErrorHandler
	{
		bool ProcessException(Exception e, ErrorCategory category);
	}
}
