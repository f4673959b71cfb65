using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	public interface IForeignKey : IDeclarationReference
	{
		IList<string> Columns { get; }

		IList<string> ReferencedColumns { get; }
	}
}
