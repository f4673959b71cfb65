namespace Devart.SytaTor.DbObjectModels.MySql
{
	/// <summary>
	/// A MySQL stored procedure or function: its data access, determinism, SQL SECURITY and language.
	/// </summary>
	public abstract class MySqlStoredRoutineModel : MySqlSourceObjectModel
	{
		protected MySqlStoredRoutineModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public string SqlAccess { get; set; }

		public bool IsDeterministic { get; set; }

		public string Security { get; set; }

		public string Language { get; set; }
	}
}
