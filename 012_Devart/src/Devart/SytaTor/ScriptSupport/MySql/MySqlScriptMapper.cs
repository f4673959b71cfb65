using System.Collections.Generic;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Parser;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// The MySQL "Script" mapper: a script source read into models; a data type source ("varchar(20)") into a data
	/// type model.
	/// </summary>
	public class MySqlScriptMapper : IObjectMapper
	{
		public IList<IDbObjectModel> Load(IObjectRepository repository, RepositoryOptions options, IDbObjectModel parent)
		{
			IScriptSourceConnection connection = (IScriptSourceConnection)options.Connection;
			if (connection.StartRule == StartParseRule.DataType)
			{
				string text = (connection.Text ?? string.Empty).Trim();
				return text.Length == 0 ? new List<IDbObjectModel>() : new List<IDbObjectModel> { new MySqlDataTypeModel(new ObjectModelName(null, text), connection.Location) };
			}
			return new MySqlDefinitionParser(connection).Parse();
		}
	}
}
