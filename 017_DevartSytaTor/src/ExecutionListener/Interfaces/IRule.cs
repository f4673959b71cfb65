namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// A rule that looks at a script before it runs; the parser of its provider drives it.
	/// </summary>
	internal interface IRule
	{
		IParsingContext Context { get; }
	}
}
