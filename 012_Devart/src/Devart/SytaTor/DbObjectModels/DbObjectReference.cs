namespace Devart.SytaTor.DbObjectModels
{
	public class DbObjectReference : IDbObjectReference
	{
		public string Name { get; set; }

		public DbObjectType ObjectType { get; set; }

		/// <summary>
		/// The same as ObjectType.
		/// </summary>
		public DbObjectType Type
		{
			get { return ObjectType; }
			set { ObjectType = value; }
		}

		public DbObjectReferenceType ReferenceType { get; set; }

		public ILocation Location { get; set; }

		public IDbObjectReference Parent { get; set; }

		public IDbObjectModel Object { get; set; }

		public string Description { get; set; }

		public override string ToString()
		{
			return Parent == null ? Name : Parent + "." + Name;
		}
	}
}
