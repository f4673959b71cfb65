using System;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A MySQL object defined by its source (routine, trigger, event, view, package): its comment, SQL mode, definer and dates.
	/// </summary>
	public abstract class MySqlSourceObjectModel : SourceObjectModel, IDbModelComment
	{
		protected MySqlSourceObjectModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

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
