using System;

namespace Devart.SytaTor.Parser
{
	/// <summary>
	/// A parse-tree listener that takes the exceptions it raised during a walk, so the walk goes on.
	/// </summary>
	public interface IParseTreeListenerErrorHandler
	{
		void HandleException(Exception exception);
	}
}
