namespace Devart.SytaTor.Parser
{
	/// <summary>
	/// Walks a parse tree once, handing each node to its listeners.
	/// </summary>
	public interface ISyntaxTreeWalker
	{
		void Walk();
	}
}
