/*
 * Shared base of the column readers. Factory methods choose the reader class from the server's
 * capabilities, and helpers turn the textual column_type and extra values into model properties.
 * SetDataType parses the type text with the MySQL script parser, and ApplyExtraColumnInfo walks
 * the lexer tokens of extra to set the auto-increment, generated-storage and on-update flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.SytaTor.Resources;
using Constants = Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.DataGeneration.ConsoleMode;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace MySqlDataGenerationSupport
{
internal abstract class ColumnsReaderBase : CollectionChildObjectReader
{
/// <summary>
/// Token types of the MySQL provider's token source (its lexer), matched against the tokens of the
/// "extra" column text.
/// </summary>
private const int AutoIncrementTokenType = MySqlTokens.Auto_Increment;
private const int StoredTokenType = MySqlTokens.Stored;
private const int PersistentTokenType = MySqlTokens.Persistent;
private const int VirtualTokenType = MySqlTokens.Virtual;
private const int OnTokenType = MySqlTokens.On;
private const int UpdateTokenType = MySqlTokens.Update;
private const int CurrentTimestampTokenType = MySqlTokens.Current_TimeStamp;
public static ColumnsReaderBase CreateForModel(IServerInformation serverInfo, IDbObjectModel parent)
{
// Choice for one parent: without information_schema the legacy reader is used, a non-MySQL server
// type or missing SRID support gives MySqlColumnReader, and only MySQL with SRID support gets
// ColumnsWithSridReader.
if (!serverInfo.IsPropertySupported("SupportsInformationSchema"))
{
// Without information_schema, a single object is read through LegacyColumnsReader instead.
return new LegacyColumnsReader(parent);
}
else
{
if ((!ColumnsReaderBase.IsMySqlServer(serverInfo) 
|| !serverInfo.IsPropertySupported("SupportsSrid")))
{
return new ColumnReaders.MySqlColumnReader(parent);
}
else
{
return new ColumnsWithSridReader(parent);
}
}
}
public static ColumnsReaderBase CreateForType(IServerInformation serverInfo, DbObjectType parentType)
{
// Same choice for a parent type, except that MySqlColumnReader is used without information_schema.
if (!serverInfo.IsPropertySupported("SupportsInformationSchema"))
{
return new ColumnReaders.MySqlColumnReader(parentType);
}
else
{
if ((!ColumnsReaderBase.IsMySqlServer(serverInfo) 
|| !serverInfo.IsPropertySupported("SupportsSrid")))
{
return new ColumnReaders.MySqlColumnReader(parentType);
}
else
{
return new ColumnsWithSridReader(parentType);
}
}
}
/// <summary>
/// The two constructors name the reader differently (Columns_ plus the parent type, versus Columns
/// of plus the type), and dependencies between readers are declared by these names.
/// </summary>
protected ColumnsReaderBase(IDbObjectModel parent)
: base(parent, string.Format("Columns_{0}", parent.Type))
{
}
protected ColumnsReaderBase(DbObjectType parentType)
: base(parentType, string.Format("Columns of {0}", parentType))
{
}
protected void SetDataType(MySqlColumnModel column, string dataType)
{
IIocContainer container;
container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
IObjectMapper mapper;
mapper = container.Resolve<IObjectMapper>("Script");
ScriptLocation location;
location = new ScriptLocation(Devart.SytaTor.Constants.MySqlProviderId, "{5ED31D32-20E1-4499-A794-3AFCF7B79A84}", LocationType.Document);
IScriptSourceConnection connection;
// The column_type text itself is the script source. It is parsed from the column-data-type rule
// using the current server information.
connection = IocContainerExtentions.Resolve<IScriptSourceConnection>(container, new object[] { dataType, location });
connection.StartRule = StartParseRule.StartColumnDataType;
((IDbObjectSourceConnection)(connection)).ServerInformation = ServerInfo;
IList<IDbObjectModel> models;
models = mapper.Load(null, new RepositoryOptions(connection), null);
bool hasModels;
// Only the first loaded model is used. If the parse yields nothing, or something that is not a
// data type, DataType is set to null.
hasModels = ((models != null) 
&& (models.Count > 0));
IDataTypeModel dataTypeModel = (hasModels 
? (models[0] as IDataTypeModel) : null);
((ColumnModel)(column)).DataType = ((dataTypeModel != null) 
? dataTypeModel.GetReference(DbObjectReferenceType.Definition) : null);
}
protected void ApplyExtraColumnInfo(MySqlColumnModel model, IDataReader table)
{
var extra = table.GetString(table.GetOrdinal(@"extra"));
// An empty extra value leaves every flag at its current value.
if (string.IsNullOrEmpty(extra))
{
return;
}
var source = ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ITokenSourceProvider>().GetTokens(extra, true);
while (source.NextToken())
{
// Any other token is skipped, and a later storage keyword overwrites the storage type set by an
// earlier one.
switch (source.CurrentToken.Type)
{
case AutoIncrementTokenType:
model.IsAutoIncrement = true;
continue;
case StoredTokenType:
model.ComputedValuesStorageType = MySqlComputedValuesStorageType.Stored;
continue;
case PersistentTokenType:
case VirtualTokenType:
model.ComputedValuesStorageType = MySqlComputedValuesStorageType.Virtual;
continue;
// ON counts only when directly followed by UPDATE and then CURRENT_TIMESTAMP. Tokens consumed by
// this check are not rechecked by the switch.
case OnTokenType:
if (source.NextToken() && source.CurrentToken.Type == UpdateTokenType
&& source.NextToken() && source.CurrentToken.Type == CurrentTimestampTokenType)
{
model.OnUpdateCurrentTimestamp = true;
}
continue;
}
}
// Any generated-column keyword marks the column virtual (its storage type) and clears its default value.
if (model.ComputedValuesStorageType != MySqlComputedValuesStorageType.NoParameter)
{
// This is reached for both Stored and Virtual columns. The expression is read only when the server
// reports support and the result set has a generation_expression column.
model.DefaultValue = string.Empty;
if (Context.ServerInfo.IsPropertySupported(@"SupportsComputeExpressionFromIS") && table.HasColumn("generation_expression"))
{
model.ComputeExpression = table.GetString(table.GetOrdinal("generation_expression"));
}
}
}
private static bool IsMySqlServer(IServerInformation serverInfo)
{
return (MySqlServerType)serverInfo.GetProperty("MySqlServerType") == MySqlServerType.MySql;
}
}
}
