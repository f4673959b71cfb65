using System.Collections.Generic;
using System.Text;

namespace Devart.SytaTor
{
	/// <summary>
	/// The objects' definitions as their server writes them, one after another; with delimiters each ends in ";".
	/// </summary>
	public class SqlScriptGenerator : ISqlScriptGenerator
	{
		public string Generate(IList<IDbObject> objects, GenerateContentType contentType, bool includeDelimiters)
		{
			var script = new StringBuilder();
			foreach (IDbObject dbObject in objects)
			{
				script.Append(dbObject.GetDdlText(null));
				script.AppendLine(includeDelimiters ? ";" : string.Empty);
			}
			return script.ToString();
		}
	}
}
