/*
 * Supplies the MySQL-specific parts of the Copilot chat. These are the metadata tools offered to
 * the assistant, the mapping from object-type names to DbObjectType, and the list of object kinds
 * to name depending on server support. It also formats routine parameters and data types, and
 * keeps the table that maps declaration-type bit sets to metadata providers. Each MetadataTool
 * built in GetTools carries a declaration-type key, such as Table | View | Column, and
 * MySqlMetadataProvider registers a provider under that same key. A tool's key and its
 * registration therefore have to change together. The object-type parameter offers the converter's
 * dictionary keys as its allowed values, so each value the assistant is told it may send is one
 * that FromString maps back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.Metadata;
using Devart.SytaTor.SqlComplete;
using Devart.ComponentModel;
using Devart.SytaTor.DeclarationRepository;
using Devart.SytaTor.DeclarationRepository.MySql;
using Devart.Shell;
using System.Text;

namespace Devart.SytaTor.Copilot.MySql
{
          class MySqlCopilotToolsProvider : ICopilotToolsProvider {
                  /// <summary>
                  /// Kept only to be passed to each MetadataTool created in GetTools.
                  /// </summary>
                  readonly IIocContainer container;

                  public MySqlCopilotToolsProvider(IIocContainer container) {
                          this.container = Argument.VerifyNotNull(container, "container");
                  }

                  /// <summary>
                  /// Builds a fresh list of five tools on each call. The three parameter variants
                  /// share the ObjectType name and description and differ only in their allowed
                  /// values.
                  /// </summary>
                  public IEnumerable<ICopilotChatTool> GetTools(CopilotContext context) {
                          // The allowed values are the nine converter keys, from Database to
                          // Package, so every name offered here resolves in FromString rather than
                          // falling to Unknown.
                          ChatToolParameter objectTypeParameter = new ChatToolParameter() { Name = ChatToolParameters.ObjectType.Name, Description = ChatToolParameters.ObjectType.Description, IsRequired = true, Enum = MySqlDbObjectTypeConverter.ObjectTypes.Keys.ToArray() };
                          // Narrowed to Table and View because the Columns tool's key is Table |
                          // View | Column.
                          ChatToolParameter tableTypeParameter = new ChatToolParameter() { Name = ChatToolParameters.ObjectType.Name, Description = ChatToolParameters.ObjectType.Description, IsRequired = true, Enum = new string[] { DbObjectType.Table.ToString(), DbObjectType.View.ToString() } };
                          // Narrowed to Procedure and Function to match the RoutineParameters
                          // tool's Routine | Parameter key.
                          ChatToolParameter routineTypeParameter = new ChatToolParameter() { Name = ChatToolParameters.ObjectType.Name, Description = ChatToolParameters.ObjectType.Description, IsRequired = true, Enum = new string[] { DbObjectType.Procedure.ToString(), DbObjectType.Function.ToString() } };
                          // MetadataTool arguments are name, description, key and parameters.
                          // ForeignKeys takes no type parameter because its key, Table |
                          // ForeignKey, already fixes the object kind.
                          return new List<ICopilotChatTool>() { new ObjectsNamesMetadataTool(context, objectTypeParameter, "database"), new MetadataTool(container, context, "ObjectDdl","Returns the script, data definition language, DDL of a database object",CopilotDeclarationType.Ddl,new ChatToolParameter[] { ChatToolParameters.ObjectName, objectTypeParameter }), new MetadataTool(container, context, "Columns","Returns columns names",DeclarationType.Table | DeclarationType.View | DeclarationType.Column, new ChatToolParameter[] { ChatToolParameters.ObjectName, tableTypeParameter }), new MetadataTool(container, context, "ForeignKeys","Returns table foreign keys",DeclarationType.Table | DeclarationType.ForeignKey, new ChatToolParameter[] { ChatToolParameters.ObjectName }), new MetadataTool(container, context, "RoutineParameters","Returns routine parameters",DeclarationType.Routine | DeclarationType.Parameter, new ChatToolParameter[] { ChatToolParameters.ObjectName, routineTypeParameter }) };
                  }
          }

                  class MySqlDbObjectTypeConverter : IDbObjectTypeConverter {
                          /// <summary>
                          /// Case-insensitive with the invariant culture, so "view", "View" and
                          /// "VIEW" all map to DbObjectType.View.
                          /// </summary>
                          public static readonly IDictionary<string, DbObjectType> ObjectTypes;
                          static MySqlDbObjectTypeConverter() {
                                     ObjectTypes = new Dictionary<string, DbObjectType>(StringComparer.InvariantCultureIgnoreCase) {{ DbObjectType.Database.ToString(), DbObjectType.Database }, { DbObjectType.Table.ToString(), DbObjectType.Table }, { DbObjectType.View.ToString(), DbObjectType.View }, { DbObjectType.Procedure.ToString(), DbObjectType.Procedure }, { DbObjectType.Function.ToString(), DbObjectType.Function }, { DbObjectType.Trigger.ToString(), DbObjectType.Trigger }, { DbObjectType.Event.ToString(), DbObjectType.Event }, { DbObjectType.Sequence.ToString(), DbObjectType.Sequence }, { DbObjectType.Package.ToString(), DbObjectType.Package }};
                          }

                          public DbObjectType FromString(string name) {
                                  // A name not among the keys, for example "Index", yields
                                  // DbObjectType.Unknown instead of throwing. A null name makes
                                  // Dictionary.TryGetValue throw ArgumentNullException.
                                  if (!ObjectTypes.TryGetValue(name, out DbObjectType result))
                                          return DbObjectType.Unknown;
                                  return result;
                          }
                  }

                  class MySqlAllObjectsNamesMetadataProvider : AllObjectsNamesMetadataProvider {
                          public MySqlAllObjectsNamesMetadataProvider(IIocContainer container) : base(container) { }

                          /// <summary>
                          /// Table is always included, and each other kind is added only when the
                          /// server reports the matching property. A server reporting only View and
                          /// Function gives [Table, View, Procedure, Function], in the order of the
                          /// checks.
                          /// </summary>
                          protected override Devart.Shell.Common.BitSet[] GetObjectTypes(CopilotContext context) {
                                  List<Devart.Shell.Common.BitSet> types = new List<Devart.Shell.Common.BitSet>() { DeclarationType.Table };
                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("View"))
                                          types.Add(DeclarationType.View);
                                  // Both Procedure and Function hang on the single "Function"
                                  // property; no separate "Procedure" check is made.
                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("Function")) {
                                          types.Add(DeclarationType.Procedure);
                                          types.Add(DeclarationType.Function);
                                  }

                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("Trigger"))
                                          types.Add(DeclarationType.Trigger);
                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("Event"))
                                          types.Add(DeclarationType.Event);
                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("Sequence"))
                                          types.Add(DeclarationType.Sequence);
                                  if (context.Metadata.Connection.ServerInformation.IsPropertySupported("Package"))
                                          types.Add(DeclarationType.Package);
                                  return types.ToArray();
                          }
                  }

                  class MySqlDeclarationFormatter : DeclarationFormatter {
                          protected override string FormatRoutineParameter(ParameterDeclaration parameter) {
                                  // Builds backtick-quoted name, colon, data type and direction.
                                  // An unsigned input parameter id whose base type text is int
                                  // becomes "`id`: unsigned int IN". A direction with no mapping
                                  // leaves a trailing space.
                                  return "`" + parameter.Name + "`: " + FormatDataType(parameter.DataTypeInfo) + " " + FormatDirection(parameter.Direction);
                          }

                          protected override string FormatDataType(IDataTypeInfo dataType) {
                                  // A direct cast, so passing any data type info that is not
                                  // MySqlDataTypeInfo throws InvalidCastException; this formatter
                                  // expects MySQL parameters only.
                                  MySqlDataTypeInfo mySqlDataType = (MySqlDataTypeInfo)dataType;
                                  StringBuilder builder = new StringBuilder();
                                  // The prefix goes before the base text, so unsigned int reads
                                  // "unsigned int".
                                  if (mySqlDataType.IsUnsigned)
                                          builder.Append("unsigned ");
                                  builder.Append(base.FormatDataType(dataType));
                                  return builder.ToString();
                          }

                          /// <summary>
                          /// Maps ADO.NET parameter directions to MySQL keywords IN, INOUT and OUT.
                          /// </summary>
                          static string FormatDirection(global::System.Data.ParameterDirection direction) {
                                  string result;
                                  switch (direction) {
                                          case global::System.Data.ParameterDirection.Input: {
                                                  result = "IN";
                                                  break;
                                          }
                                          case global::System.Data.ParameterDirection.InputOutput: {
                                                  result = "INOUT";
                                                  break;
                                          }
                                          case global::System.Data.ParameterDirection.Output: {
                                                  result = "OUT";
                                                  break;
                                          }

                                          // ParameterDirection.ReturnValue and any other value get
                                          // an empty string.
                                          default: {
                                                  result = string.Empty;
                                                  break;
                                          }
                                  }
                                  return result;
                          }
                  }

                  class MySqlMetadataProvider : MetadataProvider {
                          public MySqlMetadataProvider(IIocContainer container) : base(container) {
                                  // Database is the parent context given to most
                                  // DeclarationMetadataProvider registrations below.
                                  Devart.Shell.Common.BitSet database = DeclarationType.Database;
                                  // Registered under the AllObjectsNames key with the subclass
                                  // that filters object kinds by server support.
                                  RegisterProvider(CopilotDeclarationType.AllObjectsNames, new MySqlAllObjectsNamesMetadataProvider(container));
                                  // Serves the ObjectDdl tool, whose key is
                                  // CopilotDeclarationType.Ddl.
                                  RegisterProvider(CopilotDeclarationType.Ddl, new DdlMetadataProvider(container));
                                  RegisterProvider(DeclarationType.Table, new DeclarationMetadataProvider(container, CodeContexts.TableName, database, DeclarationType.Table));
                                  // The parent set includes Table and View, so columns of either
                                  // kind resolve. This key matches the Columns tool.
                                  RegisterProvider(DeclarationType.Table | DeclarationType.View | DeclarationType.Column, new DeclarationMetadataProvider(container, CodeContexts.ColumnName, database | DeclarationType.Table | DeclarationType.View, DeclarationType.Column));
                                  // ForeignKeys tool key.
                                  RegisterProvider(DeclarationType.Table | DeclarationType.ForeignKey, new ForeignKeyMetadataProvider(container));
                                  RegisterProvider(DeclarationType.View, new DeclarationMetadataProvider(container, CodeContexts.ViewName, database, DeclarationType.View));
                                  // Routine and Procedure both use the RoutineIdentifier code
                                  // context; Function below uses FunctionIdentifier.
                                  RegisterProvider(DeclarationType.Routine, new DeclarationMetadataProvider(container, CodeContexts.RoutineIdentifier, database, DeclarationType.Routine));
                                  RegisterProvider(DeclarationType.Procedure, new DeclarationMetadataProvider(container, CodeContexts.RoutineIdentifier, database, DeclarationType.Procedure));
                                  RegisterProvider(DeclarationType.Function, new DeclarationMetadataProvider(container, CodeContexts.FunctionIdentifier, database, DeclarationType.Function));
                                  // Routine | Parameter is the RoutineParameters tool key and uses
                                  // a dedicated provider. The Procedure and Function parameter
                                  // keys below use DeclarationMetadataProvider with the SpParams
                                  // context.
                                  RegisterProvider(DeclarationType.Routine | DeclarationType.Parameter, new RoutineParametersMetadataProvider(container, database));
                                  RegisterProvider(DeclarationType.Procedure | DeclarationType.Parameter, new DeclarationMetadataProvider(container, CodeContexts.SpParams, database, DeclarationType.Procedure | DeclarationType.Parameter));
                                  RegisterProvider(DeclarationType.Function | DeclarationType.Parameter, new DeclarationMetadataProvider(container, CodeContexts.SpParams, database, DeclarationType.Function | DeclarationType.Parameter));
                                  RegisterProvider(DeclarationType.Trigger, new DeclarationMetadataProvider(container, CodeContexts.TriggerName, database, DeclarationType.Trigger));
                                  RegisterProvider(DeclarationType.Event, new DeclarationMetadataProvider(container, CodeContexts.EventName, database, DeclarationType.Event));
                                  RegisterProvider(DeclarationType.Sequence, new DeclarationMetadataProvider(container, CodeContexts.SequenceName, database, DeclarationType.Sequence));
                                  RegisterProvider(DeclarationType.Package, new DeclarationMetadataProvider(container, CodeContexts.PackageName, database, DeclarationType.Package));
                          }
                  }

                  class MySqlCopilotModel : CopilotModel {
                          public MySqlCopilotModel(IIocContainer container) : base(container) {
                          }

                          /// <summary>
                          /// Supplies the fixed name "MySqlAssistant" in place of the base model's
                          /// value.
                          /// </summary>
                          protected override string Assistant {
                                  get {
                                          return "MySqlAssistant";
                                  }
                          }
                  }
          }
