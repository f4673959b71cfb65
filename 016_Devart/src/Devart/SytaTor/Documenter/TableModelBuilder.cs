/*
 * Builds the documentation model for a MySQL table. One Build overload creates a model with no Id
 * or Name, only an owner, and every property value null. The other casts the source to
 * MySqlTableModel and fills the same keys. Where the server or engine lacks a feature, that
 * overload stores NotSupportedValue.Value instead of the table's value. Child collections
 * (columns, indexes, check constraints, triggers, foreign keys, partitions) come from separate
 * builders, each given the new model as owner. Permissions are added next, then the SQL script,
 * which is the only step that reads the shared text cache.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.Documenter.MySql.ModelBuilder;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter
{
	/// <summary>
	/// Both Build overloads register the same property and member keys with the same presentation
	/// types, so a new table attribute normally needs an entry in each.
	/// </summary>
	internal class TableModelBuilder : IModelBuilder, IEmptyModelBuilder
	{
		/// <summary>
		/// Read only by the SQL script step of the filled Build overload.
		/// </summary>
		private readonly ITextCache _textCache;

		public TableModelBuilder(ITextCache textCache)
		{
			_textCache = textCache;
		}

		/// <summary>
		/// Registers every key with a null value and sets only Owner; no Id, Name or ImageId is
		/// set. Properties are added before members here, while the filled overload adds
		/// Description first, so the insertion order of the two models differs.
		/// </summary>
		public IDocModel Build(IDocModel owner)
		{
			var result = new DocModel("Table")
			{
				Owner = owner
			};

			result.AddProperty(new IncludableProperty("Engine", null, PresentationType.List, MySqlDocumenterSR.PropertyNameEngine));
			result.AddProperty(new IncludableProperty("AutoIncrement", null, PresentationType.List, MySqlDocumenterSR.PropertyNameAutoIncrement));
			result.AddProperty(new IncludableProperty("AverageRowLength", null, PresentationType.List, MySqlDocumenterSR.PropertyNameAverageRowLength));
			result.AddProperty(new IncludableProperty("Charset", null, PresentationType.List, MySqlDocumenterSR.PropertyNameCharset));
			result.AddProperty(new IncludableProperty("Collation", null, PresentationType.List, DocumenterSR.PropertyNameCollationName));
			result.AddProperty(new IncludableProperty("RowFormat", null, PresentationType.List, MySqlDocumenterSR.PropertyNameRowFormat));
			result.AddProperty(new IncludableProperty("MinRows", null, PresentationType.List, MySqlDocumenterSR.PropertyNameMinRows));
			result.AddProperty(new IncludableProperty("MaxRows", null, PresentationType.List, MySqlDocumenterSR.PropertyNameMaxRows));
			result.AddProperty(new IncludableProperty("Checksum", null, PresentationType.List, MySqlDocumenterSR.PropertyNameChecksum));
			result.AddProperty(new IncludableProperty("PageChecksum", null, PresentationType.List, MySqlDocumenterSR.PropertyNamePageChecksum));
			result.AddProperty(new IncludableProperty("Transactional", null, PresentationType.List, MySqlDocumenterSR.PropertyNameTransactional));
			result.AddProperty(new IncludableProperty("IsSystemVersioned", null, PresentationType.List, MySqlDocumenterSR.PropertyNameIsSystemVersioned));
			result.AddProperty(new IncludableProperty("IsApplicationTimeVersionned", null, PresentationType.List, MySqlDocumenterSR.PropertyNameIsApplicationTimeVersioned));
			result.AddProperty(new IncludableProperty("PackKeys", null, PresentationType.List, MySqlDocumenterSR.PropertyNamePackKeys));
			result.AddProperty(new IncludableProperty("DelayKeyWrite", null, PresentationType.List, MySqlDocumenterSR.PropertyNameDelayKeyWrite));
			result.AddProperty(new IncludableProperty("IsPartitioned", null, PresentationType.List, DocumenterSR.PropertyNameIsPartitioned));
			result.AddProperty(new IncludableProperty("Encrypted", null, PresentationType.List, DocumenterSR.PropertyNameEncryption));
			result.AddProperty(new IncludableProperty("EncryptionKeyId", null, PresentationType.List, MySqlDocumenterSR.PropertyNameEncryptionKeyId));
			result.AddProperty(new IncludableProperty("EnablePersistentStatistics", null, PresentationType.List, MySqlDocumenterSR.PropertyNamePersistentStatistics));
			result.AddProperty(new IncludableProperty("AutoRecalculateStatistics", null, PresentationType.List, MySqlDocumenterSR.PropertyNameAutoRecalculateStatistics));
			result.AddProperty(new IncludableProperty("NumberIndexPagesToSample", null, PresentationType.List, MySqlDocumenterSR.PropertyNameSamplePages));
			result.AddProperty(new IncludableProperty("TableType", null, PresentationType.List, MySqlDocumenterSR.PropertyNameTableType));
			result.AddProperty(new IncludableProperty("BlockSize", null, PresentationType.List, MySqlDocumenterSR.PropertyNameBlockSize));
			result.AddProperty(new IncludableProperty("Created", null, PresentationType.List, DocumenterSR.PropertyNameCreated));
			result.AddProperty(new IncludableProperty("LastModified", null, PresentationType.List, DocumenterSR.PropertyNameLastModified));
			// Takes false and a null caption; in the filled overload the same key holds the source
			// object model itself.
			result.AddProperty(new IncludableProperty("DbObjectModel", null, PresentationType.List, false, null));

			// Members take the richer presentation types (Text, DocModels, Code, References),
			// while the scalar settings above are all List properties.
			result.AddMember(new IncludableProperty("Description", null, PresentationType.Text, DocumenterSR.PropertyNameDescription));
			result.AddMember(new IncludableProperty("Columns", null, PresentationType.DocModels, true, DocumenterSR.PropertyNameColumns));
			result.AddMember(new IncludableProperty("VirtualColumns", null, PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameVirtualColumns));
			result.AddMember(new IncludableProperty("Indexes", null, PresentationType.DocModels, true, DocumenterSR.PropertyNameIndexes));
			result.AddMember(new IncludableProperty("Triggers", null, PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameTriggers));
			result.AddMember(new IncludableProperty("ForeignKeys", null, PresentationType.DocModels, true, DocumenterSR.PropertyNameForeignKeys));
			result.AddMember(new IncludableProperty("PartitionsProperties", null, PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNamePartitionsProperties));
			result.AddMember(new IncludableProperty("PartitionsList", null, PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNamePartitionsList));
			result.AddMember(new IncludableProperty("CheckConstraints", null, PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameCheckConstraints));
			result.AddMember(new IncludableProperty("Permissions", null, PresentationType.DocModels, true, DocumenterSR.PropertyNamePermissions));
			result.AddMember(new IncludableProperty("SqlScript", null, PresentationType.Code, true, DocumenterSR.PropertyNameSqlScript));
			result.AddMember(new IncludableProperty("DependsOn", null, PresentationType.References, true, DocumenterSR.PropertyNameDependsOn));
			result.AddMember(new IncludableProperty("UsedBy", null, PresentationType.References, true, DocumenterSR.PropertyNameUsedBy));
			return result;
		}

		/// <summary>
		/// The direct cast throws InvalidCastException for any model that is not a MySqlTableModel.
		/// The ImageId value is passed through as is.
		/// </summary>
		public IDocModel Build(IDbObjectModel model, IDocModel owner, BuilderContext context)
		{
			var tableModel = (MySqlTableModel)model;

			var result = new DocModel("Table")
			{
				Id = tableModel.UID,
				Name = tableModel.Name,
				ImageId = 1009,
				Owner = owner,
			};

			// A null table comment becomes an empty string. The flag comes from the engine name,
			// so for a FEDERATED table IsDescriptionAvailableByEngine returns false, while for
			// InnoDB it returns true.
			result.AddMember(new IncludableProperty("Description", tableModel.Comment ?? string.Empty, PresentationType.Text, IsDescriptionAvailableByEngine(tableModel.Engine), DocumenterSR.PropertyNameDescription));

			result.AddProperty(new IncludableProperty("Engine", tableModel.Engine, PresentationType.List, MySqlDocumenterSR.PropertyNameEngine));
			result.AddProperty(new IncludableProperty("AutoIncrement", tableModel.AutoIncrement, PresentationType.List, MySqlDocumenterSR.PropertyNameAutoIncrement));
			result.AddProperty(new IncludableProperty("AverageRowLength", tableModel.AverageRowLength, PresentationType.List, MySqlDocumenterSR.PropertyNameAverageRowLength));
			result.AddProperty(new IncludableProperty("Charset", tableModel.Charset.GetValueOrNotSupported(), PresentationType.List, MySqlDocumenterSR.PropertyNameCharset));
			result.AddProperty(new IncludableProperty("Collation", tableModel.Collation, PresentationType.List, DocumenterSR.PropertyNameCollationName));
			result.AddProperty(new IncludableProperty("RowFormat", tableModel.RowFormat.ToString().GetValueOrDefault(), PresentationType.List, MySqlDocumenterSR.PropertyNameRowFormat));
			result.AddProperty(new IncludableProperty("MinRows", tableModel.MinRows, PresentationType.List, MySqlDocumenterSR.PropertyNameMinRows));
			result.AddProperty(new IncludableProperty("MaxRows", tableModel.MaxRows, PresentationType.List, MySqlDocumenterSR.PropertyNameMaxRows));
			result.AddProperty(new IncludableProperty("Checksum", tableModel.IsChecksum, PresentationType.List, MySqlDocumenterSR.PropertyNameChecksum));
			result.AddProperty(new IncludableProperty("PageChecksum", tableModel.IsPageChecksum, PresentationType.List, MySqlDocumenterSR.PropertyNamePageChecksum));

			// The engine name is upper-cased with the invariant culture, so "aria", "Aria" and
			// "MARIA" all match. Engine must be non-null here and in
			// IsDescriptionAvailableByEngine, since both call methods on it and a null throws
			// NullReferenceException.
			var isSupportedTransactionalProperty = tableModel.Engine.ToUpperInvariant() == "ARIA" || tableModel.Engine.ToUpperInvariant()=="MARIA";
			// The (object) cast gives the conditional operator a common type between the bool and
			// NotSupportedValue; without it the expression does not compile. For an InnoDB table
			// the value is NotSupportedValue.Value.
			result.AddProperty(new IncludableProperty("Transactional", isSupportedTransactionalProperty ? tableModel.IsTransactional : (object)NotSupportedValue.Value, PresentationType.List, MySqlDocumenterSR.PropertyNameTransactional));

			// The support check is made against the server through the context by capability name,
			// not from the table model.
			var isSupportedSystemTimePeriod = ModelBuilderUtils.IsSupportedServerProperty(context, "SupportsSystemTimePeriod");
			result.AddProperty(new IncludableProperty("IsSystemVersioned", isSupportedSystemTimePeriod ? tableModel.IsSystemVersioning : (object)NotSupportedValue.Value, PresentationType.List, MySqlDocumenterSR.PropertyNameIsSystemVersioned));

			var isSupportedApplicationTimePeriod = ModelBuilderUtils.IsSupportedServerProperty(context, "SupportsApplicationTimePeriod");
			// Application-time versioning is reported as true exactly when the table has an
			// AppTimePeriod, and false when it is null.
			result.AddProperty(new IncludableProperty("IsApplicationTimeVersionned", isSupportedApplicationTimePeriod ? tableModel.AppTimePeriod != null : (object)NotSupportedValue.Value, PresentationType.List, MySqlDocumenterSR.PropertyNameIsApplicationTimeVersioned));

			result.AddProperty(new IncludableProperty("PackKeys", tableModel.IsPackKeys.GetValueOrDefault(), PresentationType.List, MySqlDocumenterSR.PropertyNamePackKeys));
			result.AddProperty(new IncludableProperty("DelayKeyWrite", tableModel.IsDelayKeyWrite, PresentationType.List, MySqlDocumenterSR.PropertyNameDelayKeyWrite));
			// Partitioning is derived from whether PartitionClause is set. The same clause is
			// handed to both partition builders further down.
			result.AddProperty(new IncludableProperty("IsPartitioned", tableModel.PartitionClause != null, PresentationType.List, DocumenterSR.PropertyNameIsPartitioned));

			// When the server lacks this capability, the value is NotSupportedValue.Value.
			// Otherwise the Encrypted setting is converted to its string form first.
			var isSupportedEncryptionProperty = ModelBuilderUtils.IsSupportedServerProperty(context, "SupportsTableEncryptionOption");
			result.AddProperty(new IncludableProperty("Encrypted", isSupportedEncryptionProperty ? tableModel.Encrypted.ToString().GetValueOrDefault() : (object)NotSupportedValue.Value, PresentationType.List, DocumenterSR.PropertyNameEncryption));

			// From here on, the capability name is handed to ModelBuilderUtils.GetPropertyValue
			// together with the table's value, instead of being checked inline as in the lines
			// above.
			result.AddProperty(new IncludableProperty("EncryptionKeyId", ModelBuilderUtils.GetPropertyValue("SupportsTableEncryptionKeyIdOption", context, tableModel.EncryptionKeyId), PresentationType.List, MySqlDocumenterSR.PropertyNameEncryptionKeyId));

			// Both statistics settings pass through ToTrueFalseOrDefault before being handed to
			// GetPropertyValue with their own capability names.
			result.AddProperty(new IncludableProperty("EnablePersistentStatistics", ModelBuilderUtils.GetPropertyValue("SupportsTableStatsPersistentOption", context, ModelBuilderUtils.ToTrueFalseOrDefault(tableModel.EnablePersistentStatistics)), PresentationType.List, MySqlDocumenterSR.PropertyNamePersistentStatistics));
			result.AddProperty(new IncludableProperty("AutoRecalculateStatistics", ModelBuilderUtils.GetPropertyValue("SupportsTableStatsAutoRecalcOption", context, ModelBuilderUtils.ToTrueFalseOrDefault(tableModel.AutoRecalculateStatistics)), PresentationType.List, MySqlDocumenterSR.PropertyNameAutoRecalculateStatistics));
			result.AddProperty(new IncludableProperty("NumberIndexPagesToSample", ModelBuilderUtils.GetPropertyValue("SupportsTableStatsSamplePagesOption", context, tableModel.NumberIndexPagesToSample.GetValueOrDefault()), PresentationType.List, MySqlDocumenterSR.PropertyNameSamplePages));
			result.AddProperty(new IncludableProperty("TableType", ModelBuilderUtils.GetPropertyValue("SupportsTableConnect", context, tableModel.TableType.GetValueOrDefault()), PresentationType.List, MySqlDocumenterSR.PropertyNameTableType));
			result.AddProperty(new IncludableProperty("BlockSize", ModelBuilderUtils.GetPropertyValue("SupportsVirTableType", context, tableModel.BlockSize.GetValueOrDefault()), PresentationType.List, MySqlDocumenterSR.PropertyNameBlockSize));

			// The create and modify dates are copied as they are, with no support check.
			result.AddProperty(new IncludableProperty("Created", tableModel.CreateDate, PresentationType.List, DocumenterSR.PropertyNameCreated));
			result.AddProperty(new IncludableProperty("LastModified", tableModel.ModifyDate, PresentationType.List, DocumenterSR.PropertyNameLastModified));
			// Stores the source object model on the document model, so later steps can reach the
			// raw table from it.
			result.AddProperty(new IncludableProperty("DbObjectModel", model, PresentationType.List, false, null));

			// Every member builder is created fresh on each call, so no builder state is carried
			// from one table to the next.
			var columnMemberModelBuilder = new DocModelBuilders.MySqlColumnModelBuilder();
			// Columns.ToList() is called separately for the columns and the virtual columns. The
			// columns builder gets the owner and the full context, while the computed-columns
			// builder gets only the server information.
			result.AddMember(new IncludableProperty("Columns", columnMemberModelBuilder.BuildColumnsCollection(tableModel.Columns.ToList(), result, context), PresentationType.DocModels, true, DocumenterSR.PropertyNameColumns));
			result.AddMember(new IncludableProperty("VirtualColumns", columnMemberModelBuilder.BuildComputedColumnsList(tableModel.Columns.ToList(), context.ConnectionSupport.ServerInformation), PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameVirtualColumns));

			var indexMemberModelBuilder = new DocModelBuilders.MySqlIndexModelBuilder();
			// Indexes and triggers come from their own collections on the table model, whereas
			// check constraints and foreign keys are filtered out of Members by DbObjectType.
			result.AddMember(new IncludableProperty("Indexes", indexMemberModelBuilder.BuildIndexesCollection(tableModel.Indexes, result), PresentationType.DocModels, true, DocumenterSR.PropertyNameIndexes));

			var constraintModelBuilder = new CheckConstraintModelBuilder();
			// Only members of type CheckConstraint are passed, with the new model as their owner.
			result.AddMember(new IncludableProperty("CheckConstraints", constraintModelBuilder.BuildList(tableModel.Members.GetMembersOfType(DbObjectType.CheckConstraint), result), PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameCheckConstraints));

			var triggerMemberModelBuilder = new MySql.DmlTriggerModelBuilder();
			result.AddMember(new IncludableProperty("Triggers", triggerMemberModelBuilder.BuildList(tableModel.Triggers, result), PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNameTriggers));

			var foreignKeyMemberModelBuilder = new DocModelBuilders.MySqlForeignKeyModelBuilder();
			result.AddMember(new IncludableProperty("ForeignKeys", foreignKeyMemberModelBuilder.BuildForeignKeysCollection(tableModel.Members.GetMembersOfType(DbObjectType.ForeignKey), result), PresentationType.DocModels, true, DocumenterSR.PropertyNameForeignKeys));

			// The global:: qualifier resolves MySqlDocumenterReaders from the root namespace. One
			// builder instance produces both the partition properties and the partition list.
			var partitionModelBuilder = new global::MySqlDocumenterReaders.PartitionModelBuilder();
			result.AddMember(new IncludableProperty("PartitionsProperties", partitionModelBuilder.Build(tableModel.PartitionClause, result), PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNamePartitionsProperties));
			// Receives the same PartitionClause as the line above, including when it is null for
			// an unpartitioned table.
			result.AddMember(new IncludableProperty("PartitionsList", partitionModelBuilder.BuildPartitionsMembers(tableModel.PartitionClause, result), PresentationType.DocModels, true, MySqlDocumenterSR.PropertyNamePartitionsList));
			// Besides the table, the permission helper receives the object two Parent levels above
			// it. This needs both parent links to be set on the table model.
			MySqlModelBuilderUtils.AddPermissionProperties(tableModel, tableModel.Parent.Object.Parent.Object, result);

			// Added last, after all other members, using the container, the connection support and
			// the cached text.
			ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, _textCache, tableModel, result);
			return result;
		}

		/// <summary>
		/// The dependencies dictionary is not read here; the only dependencies built are the
		/// permission ones on the given model.
		/// </summary>
		public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
		{
			MySqlModelBuilderUtils.BuildPermissionDependencies(model);
		}

		/// <summary>
		/// Matches four engine names without regard to case and culture, so "spider" and "Spider"
		/// both return false. Any other name returns true, and an empty string does too.
		/// </summary>
		private bool IsDescriptionAvailableByEngine(string engine)
		{
			if (engine.Equals("SPIDER", System.StringComparison.InvariantCultureIgnoreCase)
			    || engine.Equals("NDBCLUSTER", System.StringComparison.InvariantCultureIgnoreCase)
			    || engine.Equals("COLUMNSTORE", System.StringComparison.InvariantCultureIgnoreCase)
			    || engine.Equals("FEDERATED", System.StringComparison.InvariantCultureIgnoreCase)
			   )
			{
				return false;
			}

			return true;
		}
	}
}
