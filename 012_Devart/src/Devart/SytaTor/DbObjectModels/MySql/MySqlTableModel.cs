using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a table in a MySQL database; its valid name is its name, quoted where it needs to be.
	/// </summary>
	public class MySqlTableModel : TableModel, IDbModelComment
	{
		public MySqlTableModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override string ValidName
		{
			get { return new Common.MySql.MySqlSchemaObjectNameConverter().Validate(Name, null); }
		}

		public string Engine { get; set; }

		public string Collation { get; set; }

		public string Charset { get; set; }

		/// <summary>
		/// The CONNECTION of a FEDERATED table.
		/// </summary>
		public string Connection { get; set; }

		public string Comment { get; set; }

		public DateTime CreateDate { get; set; }

		public DateTime ModifyDate { get; set; }

		public long? AutoIncrement { get; set; }

		public long? AverageRowLength { get; set; }

		public long? MinRows { get; set; }

		public long? MaxRows { get; set; }

		public MySqlRowFormat RowFormat { get; set; }

		public bool IsChecksum { get; set; }

		public bool IsPageChecksum { get; set; }

		public bool IsTransactional { get; set; }

		public bool? IsPackKeys { get; set; }

		public bool IsDelayKeyWrite { get; set; }

		public bool IsSystemVersioning { get; set; }

		/// <summary>
		/// The application-time period (PERIOD FOR), if the table has one.
		/// </summary>
		public IDbObjectModel AppTimePeriod { get; set; }

		public bool? Encrypted { get; set; }

		public int? EncryptionKeyId { get; set; }

		public bool? EnablePersistentStatistics { get; set; }

		public bool? AutoRecalculateStatistics { get; set; }

		public int? NumberIndexPagesToSample { get; set; }

		public string TableType { get; set; }

		public int? BlockSize { get; set; }

		public MySqlPartitionClauseModel PartitionClause { get; set; }

		public IList<IDbObjectModel> Triggers { get; } = new List<IDbObjectModel>();
	}
}
