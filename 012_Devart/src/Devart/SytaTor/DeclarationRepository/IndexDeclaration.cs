using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// An index of a table (or of a column's owner): its columns and whether it is the primary key or a unique constraint.
	/// </summary>
	public class IndexDeclaration : Declaration
	{
		public IndexDeclaration(string name, IDeclaration parent, IList<IDeclaration> columns, bool isPrimaryKey, bool isUniqueConstraint)
			: base(name, DeclarationType.Index, parent)
		{
			Columns = columns;
			IsPrimaryKey = isPrimaryKey;
			IsUniqueConstraint = isUniqueConstraint;
		}

		public IList<IDeclaration> Columns { get; }

		public bool IsPrimaryKey { get; }

		public bool IsUniqueConstraint { get; }

		/// <summary>
		/// The name of the table the columns belong to, where the index is not owned by it.
		/// </summary>
		public string ColumnOwnerName { get; set; }
	}
}
