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

		public static readonly BitSet All = Database | Schema | Table | View | Column | Index | ForeignKey | Procedure | Function | Parameter | CursorParameter | Trigger | Event | Sequence | Package;

		private static readonly System.Collections.Generic.KeyValuePair<BitSet, DbObjectType>[] dbObjectTypes =
		{
			Pair(Database, DbObjectType.Database), Pair(Schema, DbObjectType.Schema), Pair(Table, DbObjectType.Table), Pair(View, DbObjectType.View),
			Pair(Column, DbObjectType.Column), Pair(Index, DbObjectType.Index), Pair(ForeignKey, DbObjectType.ForeignKey), Pair(Procedure, DbObjectType.Procedure),
			Pair(Function, DbObjectType.Function), Pair(Parameter, DbObjectType.Parameter), Pair(Trigger, DbObjectType.Trigger), Pair(Event, DbObjectType.Event),
			Pair(Sequence, DbObjectType.Sequence), Pair(Package, DbObjectType.Package)
		};

		/// <summary>
		/// The object type name of a kind ("Table"), kinds joined by "|" for a set of several.
		/// </summary>
		public static string ToDbObjectConstant(BitSet type)
		{
			return FromBitSet(type).ToString();
		}

		public static DbObjectType FromBitSet(BitSet type)
		{
			DbObjectType result = null;
			foreach (var pair in dbObjectTypes)
				if (type.Contains(pair.Key))
					result = result | pair.Value;
			return result ?? DbObjectType.Unknown;
		}

		/// <summary>
		/// The kinds of an object type; None for kinds declarations do not have.
		/// </summary>
		public static BitSet FromDbObjectType(DbObjectType type)
		{
			BitSet result = None;
			foreach (var pair in dbObjectTypes)
				if (!ReferenceEquals(type, null) && type.Contains(pair.Value) && pair.Value != DbObjectType.Unknown)
					result = result | pair.Key;
			return result;
		}

		private static System.Collections.Generic.KeyValuePair<BitSet, DbObjectType> Pair(BitSet type, DbObjectType dbObjectType)
		{
			return new System.Collections.Generic.KeyValuePair<BitSet, DbObjectType>(type, dbObjectType);
		}
	}
}
