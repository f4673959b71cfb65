using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor
{
	/// <summary>
	/// A kind of database object. Kinds combine with | into a key (columns of tables: Column | Table),
	/// so the readers keep a child kind under different parents apart.
	/// </summary>
	public sealed class DbObjectType : IComparable<DbObjectType>, IComparable
	{
		private static readonly List<DbObjectType> all = new List<DbObjectType>();

		public static readonly DbObjectType Unknown = new DbObjectType("Unknown", 0);
		public static readonly DbObjectType Server = new DbObjectType("Server", 1);
		public static readonly DbObjectType Database = new DbObjectType("Database", 2);
		public static readonly DbObjectType Schema = new DbObjectType("Schema", 3);
		public static readonly DbObjectType Table = new DbObjectType("Table", 4);
		public static readonly DbObjectType View = new DbObjectType("View", 5);
		public static readonly DbObjectType Column = new DbObjectType("Column", 6);
		public static readonly DbObjectType Procedure = new DbObjectType("Procedure", 7);
		public static readonly DbObjectType Function = new DbObjectType("Function", 8);
		public static readonly DbObjectType TableValuedFunction = new DbObjectType("TableValuedFunction", 9);
		public static readonly DbObjectType Parameter = new DbObjectType("Parameter", 10);
		public static readonly DbObjectType Trigger = new DbObjectType("Trigger", 11);
		public static readonly DbObjectType Event = new DbObjectType("Event", 12);
		public static readonly DbObjectType Sequence = new DbObjectType("Sequence", 13);
		public static readonly DbObjectType Package = new DbObjectType("Package", 14);
		public static readonly DbObjectType PackageBody = new DbObjectType("PackageBody", 15);
		public static readonly DbObjectType Index = new DbObjectType("Index", 16);
		public static readonly DbObjectType ForeignKey = new DbObjectType("ForeignKey", 17);
		public static readonly DbObjectType CheckConstraint = new DbObjectType("CheckConstraint", 18);
		public static readonly DbObjectType Partition = new DbObjectType("Partition", 19);
		public static readonly DbObjectType User = new DbObjectType("User", 20);
		public static readonly DbObjectType DatabaseRole = new DbObjectType("DatabaseRole", 21);
		public static readonly DbObjectType Permission = new DbObjectType("Permission", 22);
		public static readonly DbObjectType Variable = new DbObjectType("Variable", 23);
		public static readonly DbObjectType Alias = new DbObjectType("Alias", 24);
		public static readonly DbObjectType DataType = new DbObjectType("DataType", 25);

		/// <summary>
		/// A table or a view: what a column's owner may be.
		/// </summary>
		public static readonly DbObjectType TableSource = Table | View;

		/// <summary>
		/// Kinds that live inside a database; a reference to one gets the database as its parent.
		/// The database itself is not one of them.
		/// </summary>
		public static readonly IList<DbObjectType> DatabaseLevelObjects = new List<DbObjectType>
		{
			Table, View, Procedure, Function, TableValuedFunction, Trigger, Event, Sequence, Package, PackageBody
		}.AsReadOnly();

		private readonly ulong mask;
		private readonly string name;

		private DbObjectType(string name, int bit)
		{
			this.name = name;
			mask = bit == 0 ? 0UL : 1UL << (bit - 1);
			all.Add(this);
		}

		private DbObjectType(ulong mask)
		{
			this.mask = mask;
			name = string.Join(" | ", all.Where(t => t.mask != 0 && (mask & t.mask) == t.mask && IsSingle(t.mask)).Select(t => t.name));
		}

		public static DbObjectType operator |(DbObjectType left, DbObjectType right)
		{
			if (ReferenceEquals(left, null))
			{
				return right;
			}
			if (ReferenceEquals(right, null))
			{
				return left;
			}
			ulong combined = left.mask | right.mask;
			return all.FirstOrDefault(t => t.mask == combined) ?? new DbObjectType(combined);
		}

		public static bool operator ==(DbObjectType left, DbObjectType right)
		{
			return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
		}

		public static bool operator !=(DbObjectType left, DbObjectType right)
		{
			return !(left == right);
		}

		/// <summary>
		/// The kind named so ("Table"), or kinds joined by "|"; Unknown for a name not known.
		/// </summary>
		public static DbObjectType FromString(string text)
		{
			DbObjectType result = null;
			foreach (string part in (text ?? string.Empty).Split('|'))
			{
				// "Role", the documenter's name of a role's page, is DatabaseRole.
				string typeName = string.Equals(part.Trim(), "Role", StringComparison.OrdinalIgnoreCase) ? DatabaseRole.name : part.Trim();
				DbObjectType type = all.FirstOrDefault(t => string.Equals(t.name, typeName, StringComparison.OrdinalIgnoreCase));
				if (type == null)
				{
					return Unknown;
				}
				result = result | type;
			}
			return result ?? Unknown;
		}

		/// <summary>
		/// True when every kind in the other is in this one.
		/// </summary>
		public bool Contains(DbObjectType other)
		{
			return !ReferenceEquals(other, null) && (mask & other.mask) == other.mask;
		}

		public override bool Equals(object obj)
		{
			DbObjectType other = obj as DbObjectType;
			return !ReferenceEquals(other, null) && other.mask == mask;
		}

		public override int GetHashCode()
		{
			return mask.GetHashCode();
		}

		public int CompareTo(DbObjectType other)
		{
			return ReferenceEquals(other, null) ? 1 : mask.CompareTo(other.mask);
		}

		int IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as DbObjectType);
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// The kind's name, as type names are written where they are matched (ignoreCase: matched without regard to
		/// case, the name is the same).
		/// </summary>
		public static string ToString(DbObjectType type, bool ignoreCase)
		{
			return type.ToString();
		}

		private static bool IsSingle(ulong value)
		{
			return (value & (value - 1)) == 0;
		}

		/// <summary>
		/// The declaration kinds of the type, so an object type can key the declaration providers.
		/// </summary>
		public static implicit operator Devart.Shell.Common.BitSet(DbObjectType type)
		{
			return DeclarationRepository.DeclarationType.FromDbObjectType(type);
		}
	}
}
