namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// A provider's script checker: runs the active rules over the script and throws ExecutionWarningException at the first
	/// rule broken.
	/// </summary>
	internal interface IExecutionWarningsParser
	{
		void Parse(IParsingContext context);
	}
}
