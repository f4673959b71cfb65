namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A model read from its own SQL text (a view, routine, trigger or event): the text it was read from.
	/// </summary>
	public abstract class SourceObjectModel : DbObjectModel, ISourceObject
	{
		protected SourceObjectModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		/// <summary>
		/// The CREATE statement the model was read from.
		/// </summary>
		public string DefinitionText { get; set; }
	}
}
