using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A foreign key of a table; ReferenceNames are the referenced table's name, after its database where that is another.
	/// </summary>
	public class ForeignKeyDeclaration : Declaration, IForeignKey
	{
		public ForeignKeyDeclaration(string name, IDeclaration parent, IList<string> referenceNames)
			: base(name, DeclarationType.ForeignKey, parent)
		{
			ReferenceNames = referenceNames;
		}

		public IList<string> Columns { get; } = new List<string>();

		public IList<string> ReferencedColumns { get; } = new List<string>();

		public IList<string> ReferenceNames { get; }

		public ReferenceState State { get; set; } = ReferenceState.Resolved;

		public IDeclaration ReferencedDeclaration { get; set; }
	}
}
