/*
 * Reads every column of the described database from information_schema.columns, ordered by table
 * name and then ordinal position, and attaches each one as a MySqlColumnModel to the model of its
 * table. Read builds one model per row, gets its data type by parsing the column_type text with
 * the MySQL script mapper, and sets collation and charset through server-information lookups. It
 * then hands the model to AssignParent with the row's table name. FindObjectModel resolves that
 * name, and when the name resolves to a table-valued function it moves on to the type of the
 * function's first parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;

using Constants = Devart.SytaTor.Constants;

namespace InvalidObjectReaders
{
	/// <summary>
	/// MySQL columns reader for use with server reader.
	/// </summary>
	internal class ColumnsReader : ServerObjectNode
	{

		#region Other Methods

		/// <summary>
		/// The reader name is built from the object type, so DbObjectType.Table gives "Columns of
		/// Table".
		/// </summary>
		public ColumnsReader(DbObjectType objectType)
			: base(objectType, string.Format("Columns of {0}", objectType))
		{ }

		public override string GetQuery(string databaseName)
		{
			// The template's #if(collation)# sections are resolved against ServerInfo by
			// EnsureCorrectDescribingCollation before string.Format puts the quoted database name
			// into {0}.
			return string.Format(
				DescribingQueriesTweaker.EnsureCorrectDescribingCollation(
@"SELECT c.table_name
, c.column_name
, c.column_type
, c.COLLATION_NAME
, c.CHARACTER_SET_NAME
FROM information_schema.columns c
WHERE
  c.table_schema #if(collation)#COLLATE #collation# #endif# = '{0}'
ORDER BY
  c.table_name #if(collation)#COLLATE #collation# #endif#
, c.ORDINAL_POSITION;", ServerInfo), QuoteName(databaseName));
		}

		public override void Read(IDataReader reader)
		{
			MySqlColumnModel model = new MySqlColumnModel(new ObjectModelName(Context.NameConverter), ParentLocation);
			string tableName = reader.GetString(reader.GetOrdinal("table_name"));
			model.Name = reader.GetString(reader.GetOrdinal("column_name"));
			retrieveColumnTypeInformation(model, reader.GetString(reader.GetOrdinal("column_type")));
			MySqlDataTypeModel dataTypeModel = (MySqlDataTypeModel)model.DataType.Object;
			dataTypeModel.Collate = (string)Context.ServerInfo.GetProperty("Utf8Collation", GetValue<string>(reader, "COLLATION_NAME"));
			// CharSet is derived only from a non-empty collation; otherwise it keeps whatever the
			// parsed data type already had.
			if(!string.IsNullOrEmpty(dataTypeModel.Collate))
			{
				dataTypeModel.CharSet = (string)Context.ServerInfo.GetProperty("CharsetByCollation", dataTypeModel.Collate);
			}

			// If no parent model is found for tableName, AssignParent adds nothing, so the column
			// is dropped.
			AssignParent(model, tableName);
		}

		protected override IDbObjectModel FindObjectModel(string name)
		{
			IDbObjectModel parentModel = base.FindObjectModel(name);
			if((parentModel != null) && (parentModel.Type == DbObjectType.TableValuedFunction))
			{
				parentModel = ((ParameterModel)(parentModel.Members.GetMembersOfType(DbObjectType.Parameter))[0]).DataType.Object;
			}

			return parentModel;
		}

		/// <summary>
		/// Parses the column_type text as a lone data type. A script connection over that text,
		/// with start rule DataType, is loaded by the "Script" mapper. The first loaded model, when
		/// it is an IDataTypeModel, becomes the column's referenced type; any other result sets
		/// DataType to null.
		/// </summary>
		private void retrieveColumnTypeInformation(MySqlColumnModel model, string columnTypeDefinition)
		{
			IIocContainer container = ServiceManager.GetContainer(Constants.MySqlProviderId);
			IObjectMapper mapper = container.Resolve<IObjectMapper>("Script");
			ScriptLocation location = new ScriptLocation(Constants.MySqlProviderId, "{5ED31D32-20E1-4499-A794-3AFCF7B79A84}",
				LocationType.Type);
			IScriptSourceConnection connection = container.Resolve<IScriptSourceConnection>(columnTypeDefinition, location);
			connection.StartRule = StartParseRule.DataType;
			connection.ServerInformation = ServerInfo;

			IList<IDbObjectModel> dataTypeModelList = mapper.Load(null, new RepositoryOptions(connection), null);
			IDataTypeModel dataTypeModel = dataTypeModelList != null && dataTypeModelList.Count > 0 ? dataTypeModelList[0] as IDataTypeModel : null;
			model.DataType = dataTypeModel?.GetReference();
		}
		#endregion
	}
}
