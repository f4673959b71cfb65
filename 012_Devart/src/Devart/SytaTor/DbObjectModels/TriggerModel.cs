namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The model of a trigger.
	/// </summary>
	public abstract class TriggerModel : SourceObjectModel
	{
		protected TriggerModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Trigger; }
		}
	}
}
