/*
 * Represents a column of a TableRecords as a DbColumn known only by name. It takes its owner,
 * schema and connection from the table and has no definition to describe or script.
 */
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A column of a compared table or custom query, by name; two are equal when their names are.
	/// </summary>
	public class TableRecordsColumn : DbColumn
	{
		private readonly TableRecords table;

		public TableRecordsColumn(TableRecords table, string name)
		{
			this.table = table;
			Name = name;
		}

		public override string Name { get; }

		public override string Owner
		{
			get { return ((IDbObject)table).Owner; }
		}

		public override string SchemaName
		{
			get { return ((IDbObject)table).SchemaName; }
		}

		public override string FullName
		{
			// For table Orders and column Id this gives Orders.Id, which GetObjectId prefixes with
			// the object type and a colon.
			get { return table.Name + "." + Name; }
		}

		public override DbObject OwnerObject
		{
			get { return null; }
		}

		public override IDatabase Database { get; set; }

		public override IDataConnectionSupport ConnectionSupport
		{
			get { return ((IDbObject)table).ConnectionSupport; }
		}

		public override string GetObjectId()
		{
			return ObjectType + ":" + FullName;
		}

		public override void Describe(bool force)
		{
		}

		public override string GetDdlText(object options)
		{
			return null;
		}

		public override IDbObject CloneTo(IDbObject target)
		{
			// The target is ignored, so the clone stays on the same table.
			return new TableRecordsColumn(table, Name);
		}

		public override bool Equals(object obj)
		{
			return obj is TableRecordsColumn column && string.Equals(column.Name, Name, System.StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			// The hash upper-cases the name so that id and ID, which Equals treats as the same,
			// also hash alike; the table takes no part in either.
			return Name == null ? 0 : Name.ToUpperInvariant().GetHashCode();
		}
	}
}
