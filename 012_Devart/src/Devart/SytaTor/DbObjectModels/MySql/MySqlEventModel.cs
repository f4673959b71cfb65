using System;

namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// The model of an event in a MySQL database.
	/// </summary>
	public class MySqlEventModel : MySqlSourceObjectModel
	{
		public MySqlEventModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Event; }
		}

		public string Definer { get; set; }

		public string EventState { get; set; }

		public bool IsRecurrent { get; set; }

		public DateTime? ExecuteAt { get; set; }

		public string Interval { get; set; }

		public string IntervalQuantity { get; set; }

		public DateTime? StartTime { get; set; }

		public DateTime? EndTime { get; set; }

		public bool IsDropOnCompletion { get; set; }
	}
}
