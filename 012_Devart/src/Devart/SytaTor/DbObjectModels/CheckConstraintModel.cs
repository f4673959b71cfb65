namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The model of a check constraint of a table and the expression it checks.
	/// </summary>
	public class CheckConstraintModel : DbObjectModel
	{
		public CheckConstraintModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.CheckConstraint; }
		}

		public string LogicalExpression { get; set; }
	}
}
