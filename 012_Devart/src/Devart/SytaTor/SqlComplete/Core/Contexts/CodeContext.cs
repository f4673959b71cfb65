/*
 * Holds an immutable code context: its kind and bit sets of object types and owners, all fixed at
 * construction.
 */
using Devart.Shell.Common;

namespace Devart.SytaTor.SqlComplete.Core.Contexts
{
	public class CodeContext : ICodeContext
	{
		public CodeContext(CodeContexts context, BitSet objectType, BitSet owners)
		{
			Context = context;
			ObjectType = objectType;
			Owners = owners;
		}

		public CodeContexts Context { get; }

		public BitSet ObjectType { get; }

		public BitSet Owners { get; }
	}
}
