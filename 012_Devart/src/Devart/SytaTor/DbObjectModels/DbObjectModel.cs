using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// Base of the models the readers fill: name, kind, place in the tree (RootUID, ParentUID, Parent),
	/// members and references.
	/// </summary>
	public abstract class DbObjectModel : IDbObjectModel
	{
		private readonly DbObjectModelCollection members = new DbObjectModelCollection();
		private readonly List<IDbObjectReference> references = new List<IDbObjectReference>();
		private string name;

		protected DbObjectModel(ObjectModelName name, ILocation location)
		{
			ModelName = name;
			Location = location;
			UID = Guid.NewGuid().ToString();
		}

		public abstract DbObjectType Type { get; }

		public ObjectModelName ModelName { get; }

		/// <summary>
		/// The name given, else the last part of the model name.
		/// </summary>
		public string Name
		{
			get { return name ?? ModelName?.Name; }
			set { name = value; }
		}

		public string UID { get; set; }

		public string RootUID { get; set; }

		public string ParentUID { get; set; }

		public IDbObjectReference Parent { get; set; }

		public ILocation Location { get; }

		public string Description { get; set; }

		public DbObjectModelCollection Members
		{
			get { return members; }
		}

		public IList<IDbObjectReference> References
		{
			get { return references; }
		}

		public virtual void AddMember(IDbObjectModel member)
		{
			members.Add(member);
		}

		public void AddReference(IDbObjectReference reference)
		{
			references.Add(reference);
		}

		public IDbObjectReference GetReference(DbObjectReferenceType referenceType = DbObjectReferenceType.None)
		{
			return new DbObjectReference { Name = Name, ObjectType = Type, ReferenceType = referenceType, Location = Location, Parent = Parent, Object = this };
		}

		public override string ToString()
		{
			return Type + " " + Name;
		}

		public bool IsSystem { get; set; }

		public string FullName
		{
			get { return ModelName == null ? Name : ModelName.ToString(); }
		}
	}
}
