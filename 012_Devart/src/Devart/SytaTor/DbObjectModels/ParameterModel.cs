namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A parameter of a routine.
	/// </summary>
	public class ParameterModel : DbObjectModel
	{
		public ParameterModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Parameter; }
		}

		/// <summary>
		/// A reference to the parameter's data type model.
		/// </summary>
		public IDbObjectReference DataType { get; set; }

		/// <summary>
		/// IN, OUT or INOUT as written; empty for a function's parameters.
		/// </summary>
		public string Direction { get; set; }
	}
}
