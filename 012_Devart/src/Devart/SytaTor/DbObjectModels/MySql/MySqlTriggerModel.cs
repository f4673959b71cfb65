using System;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of a trigger in a MySQL database.
	/// </summary>
	public class MySqlTriggerModel : TriggerModel, IDbModelComment
	{
		public MySqlTriggerModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Trigger; }
		}

		/// <summary>
		/// BEFORE or AFTER.
		/// </summary>
		public string ExecutionTime { get; set; }

		/// <summary>
		/// INSERT, UPDATE or DELETE.
		/// </summary>
		public string Event { get; set; }

		public IDbObjectReference Follows { get; set; }

		public IDbObjectReference Precedes { get; set; }

		public string Comment { get; set; }

		public string SqlMode { get; set; }

		/// <summary>
		/// The definer.
		/// </summary>
		public IDbObjectReference Owner { get; set; }

		public DateTime CreateDate { get; set; }

		public DateTime ModifyDate { get; set; }
	}
}
