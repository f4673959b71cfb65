using System;
using Devart.Shell;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Decides about an error met while reading models.
	/// </summary>
	public interface IErrorHandler
	{
		/// <summary>
		/// True when the error is recoverable: the read goes on without the model that failed.
		/// </summary>
		bool ProcessException(Exception exception, ErrorCategory category);
	}
}
