using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// Writes the script of database objects.
	/// </summary>
	public interface ISqlScriptGenerator
	{
		string Generate(IList<IDbObject> objects, GenerateContentType contentType, bool includeDelimiters);
	}
}
