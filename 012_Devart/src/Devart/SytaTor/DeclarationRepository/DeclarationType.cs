using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The kinds of declarations as bit sets, so kinds combine with | (Table | Column: the columns of
	/// tables) and group (Routine: procedures and functions).
	/// </summary>
	public static class DeclarationType
	{
		public static readonly BitSet None = new BitSet();

		public static readonly BitSet Database = new BitSet(1UL << 0);

		public static readonly BitSet Schema = new BitSet(1UL << 1);

		public static readonly BitSet Table = new BitSet(1UL << 2);

		public static readonly BitSet View = new BitSet(1UL << 3);

		public static readonly BitSet Column = new BitSet(1UL << 4);

		public static readonly BitSet Index = new BitSet(1UL << 5);

		public static readonly BitSet ForeignKey = new BitSet(1UL << 6);

		public static readonly BitSet Procedure = new BitSet(1UL << 7);

		public static readonly BitSet Function = new BitSet(1UL << 8);

		public static readonly BitSet Parameter = new BitSet(1UL << 9);

		public static readonly BitSet CursorParameter = new BitSet(1UL << 10);

		public static readonly BitSet Trigger = new BitSet(1UL << 11);

		public static readonly BitSet Event = new BitSet(1UL << 12);

		public static readonly BitSet Sequence = new BitSet(1UL << 13);

		public static readonly BitSet Package = new BitSet(1UL << 14);

		public static readonly BitSet DeclarationReferences = new BitSet(1UL << 15);

		public static readonly BitSet Routine = Procedure | Function;

		public static readonly BitSet TablesSourceTypes = Table | View;
	}
}
