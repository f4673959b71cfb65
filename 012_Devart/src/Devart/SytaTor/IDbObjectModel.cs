using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// A database object read from a server or a script: its name, kind, parent, members and references.
	/// </summary>
	public interface IDbObjectModel
	{
		string Name { get; set; }

		DbObjectType Type { get; }

		string UID { get; }

		string RootUID { get; set; }

		string ParentUID { get; set; }

		IDbObjectReference Parent { get; set; }

		ILocation Location { get; }

		DbObjectModelCollection Members { get; }

		IList<IDbObjectReference> References { get; }

		void AddMember(IDbObjectModel member);

		void AddReference(IDbObjectReference reference);

		/// <summary>
		/// A reference to this model.
		/// </summary>
		IDbObjectReference GetReference(DbObjectReferenceType referenceType = DbObjectReferenceType.None);

		/// <summary>
		/// An object the server keeps for itself (a system column, a system table).
		/// </summary>
		bool IsSystem { get; }

		/// <summary>
		/// The name with its owners, quoted: `db`.`table`.
		/// </summary>
		string FullName { get; }
	}
}
