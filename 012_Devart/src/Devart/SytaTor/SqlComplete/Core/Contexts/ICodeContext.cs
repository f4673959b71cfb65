using Devart.Shell.Common;

namespace Devart.SytaTor.SqlComplete.Core.Contexts
{
	/// <summary>
	/// What a search looks for: the code context, the kinds of the declarations wanted and the kinds of their owners.
	/// </summary>
	public interface ICodeContext
	{
		CodeContexts Context { get; }

		BitSet ObjectType { get; }

		BitSet Owners { get; }
	}
}
