namespace Devart.SytaTor
{
	/// <summary>
	/// A reference from a model to an object by name and kind (with its parent's reference), resolved
	/// to the model in Object when known.
	/// </summary>
	public interface IDbObjectReference
	{
		string Name { get; set; }

		DbObjectType ObjectType { get; set; }

		DbObjectReferenceType ReferenceType { get; set; }

		ILocation Location { get; set; }

		IDbObjectReference Parent { get; set; }

		IDbObjectModel Object { get; set; }

		string Description { get; set; }
	}
}
