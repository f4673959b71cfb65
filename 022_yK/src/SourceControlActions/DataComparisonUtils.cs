using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Utils;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.SourceControl;

namespace SourceControlActions
{
	static class DataComparisonUtils
	{
#if SOURCE_CONTROL_TASKS // the old generation's providers, static-data comparison and revision items: the built engine's actions (Actions/Logic) do these
		/// <summary>
		/// Starts with an empty object map and takes server information and the database name from
		/// the open connection, so the connection's link must already be established.
		/// </summary>
		internal static IDbObjectsMetadataProvider CreateDbObjectsMetadataProvider(IIocContainer container, SourceControlOperations.LinkWizardModel connection)
		{
			// Providers are resolved from the comparison service's container, not from the
			// container passed in.
			IDbObjectsMetadataProvider result = container.Resolve<IComparisonService>().Container.Resolve<IDbObjectsMetadataProvider>();
			result.Objects = new Dictionary<string, IList<IDbObject>>();
			result.SetServerInformation(connection.Link.GetDataConnectionSupport().ServerInformation);
			result.SchemaName = connection.Link.Database;

			return result;
		}
		internal static IScriptFolderMetadataProvider CreateScriptFolderMetadataProvider(IIocContainer container, string folderPath, IServerInformation serverInformation, string schemaName)
		{
			IScriptFolderMetadataProvider result = container.Resolve<IComparisonService>().Container.Resolve<IScriptFolderMetadataProvider>();
			result.FolderPath = folderPath;
			result.SetServerInformation(serverInformation);
			result.SchemaName = schemaName;

			return result;
		}
		internal static IDatabaseMetadataProvider CreateDatabaseMetadataProvider(IIocContainer container, IDataConnectionSupport connectionSupport, string schemaName)
		{
			IDatabaseMetadataProvider result = container.Resolve<IComparisonService>().Container.Resolve<IDatabaseMetadataProvider>();
			result.ConnectionSupport = connectionSupport;
			result.SchemaName = schemaName;
			return result;
		}
		internal static ISourceControlMetadataProvider CreateSourceControlMetadataProvider(IIocContainer container, IRepositoryInfo repositoryInfo, string revisionId, string collation, IServerInformation serverInformation)
		{
			ISourceControlMetadataProvider result = container.Resolve<IComparisonService>().Container.Resolve<ISourceControlMetadataProvider>();
			result.SetServerInformation(serverInformation);
			result.RepositoryInfo = repositoryInfo;
			result.RevisionId = revisionId;
			result.ServerVersion = serverInformation.ServerVersion;
			result.Collation = collation;
			return result;
		}
		internal static void UpdateIncludeInScript(IComparisonResult comparisonResult, IEnumerable<ComparisonObjectTreeNode> attributes)
		{
			// Does nothing when either input is null or there are no comparison objects.
			if (attributes == null || comparisonResult == null || comparisonResult.ComparisonObjects.Count == 0) return;
			foreach (IComparisonObject obj in comparisonResult.ComparisonObjects)
			{
				// Only attributes of the Schema type are matched here, because FindAttribute is
				// called with its default.
				var tcompTableObj = DataComparisonUtils.FindAttribute(obj, attributes);
				var nowIsInTempComp = tcompTableObj != null;
				// An object stays included only if it was already included and has a matching
				// attribute; this step never turns inclusion on. If it was excluded but has a
				// match, the next line marks it as included as a dependency. For example, if
				// IncludeInScript was false and a match exists, IncludedAsDependency becomes true.
				obj.IncludeInScript &= nowIsInTempComp;
				((ISchemaComparisonObject)obj).IncludedAsDependency |= !obj.IncludeInScript & nowIsInTempComp;
			}
		}
		internal static ComparisonObjectTreeNode FindAttribute(IComparisonObject comparisonObject, IEnumerable<ComparisonObjectTreeNode> attributes, bool schemaOnly = true)
		{
			var obj = comparisonObject.GetSourceOrTarget();
			// Narrows the search to Schema attributes before matching. Pass false to search all
			// attributes.
			if (schemaOnly) attributes = attributes.Where(o => o.Qs5() == ComparisonObjectType.Schema);

			return attributes.FirstOrDefault(tempComparisonObject => DataComparisonUtils.IsSameObject(obj, tempComparisonObject.GetDbObject()));
		}
		/// <summary>
		/// Ищет в коллекции атрибут по имени объекта и его схеме
		/// </summary>
		/// <param name="comparisonObject">Объект</param>
		/// <param name="attributes">Коллекция атрибутов</param>
		/// <param name="schemaOnly">Если true, ищем атрибут только для объектов типа Schema</param>
		/// <returns>индекс найденного объекта, или -1</returns>
		internal static int IndexOfAttribute(IComparisonObject comparisonObject, IList<ComparisonObjectTreeNode> attributes, bool schemaOnly = true)
		{
			// Matches on the source side and falls back to the target when the object exists on
			// only one side.
			var left = comparisonObject.Source ?? comparisonObject.Target;
			for (int i = 0; i < attributes.Count; i++)
			{
				var p = attributes[i];
				if (schemaOnly && p.Qs5() != ComparisonObjectType.Schema)
				{
					continue;
				}
				IDbObject right = p.GetDbObject();
				if (DataComparisonUtils.IsSameObject(left, right))
				{
					return i;
				}
			}
			return -1; // not found
		}
		/// <summary>
		/// Ищет в коллекции объектов объект по имени и схеме
		/// </summary>
		/// <returns>индекс найденного объекта, или -1</returns>
		internal static int IndexOfComparisonObject(IComparisonObject comparisonObject, IList<IComparisonObject> objects)
		{
			var left = comparisonObject.Source ?? comparisonObject.Target;
			// Returns the first match, so when names are duplicated only the earliest index is
			// found.
			for (int i = 0; i < objects.Count; i++)
			{
				var obj = objects[i];
				var right = obj.Source ?? obj.Target;
				if (DataComparisonUtils.IsSameObject(left, right))
				{
					return i;
				}
			}
			return -1; // not found
		}
		/// <summary>
		/// Both Absent states map to Different. Any other value throws.
		/// </summary>
		internal static SourceControlComparisonState ToSourceControlState(ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.AbsentInSource:
				case ComparisonState.AbsentInTarget:
					return SourceControlComparisonState.Different;
				case ComparisonState.Equal:
					return SourceControlComparisonState.Equal;
				case ComparisonState.ExistsInSource:
					return SourceControlComparisonState.InSource;
				case ComparisonState.ExistsInTarget:
					return SourceControlComparisonState.InTarget;
				default:
					throw new ArgumentException("unexpected state " + state.ToString());
			}
		}
#endif
		internal static string GetComparisonObjectName(IComparisonObject comparisonObject, ISchemaObjectNameConverter nameConverter)
		{
			return DataComparisonUtils.GetObjectName((IDbObject)(comparisonObject.Source ?? comparisonObject.Target), nameConverter);
		}
		internal static string GetAttributeName(ComparisonObjectTreeNode attribute, ISchemaObjectNameConverter nameConverter)
		{
			return DataComparisonUtils.GetObjectName(attribute.Source ?? attribute.Target, nameConverter);
		}
		internal static string GetObjectName(IDbObject dbObject, ISchemaObjectNameConverter nameConverter)
		{
			return BuildObjectName(dbObject.ConnectionSupport?.ServerInformation, nameConverter, dbObject.Name, dbObject.SchemaName);
		}
		internal static string BuildObjectName(IServerInformation serverInformation, ISchemaObjectNameConverter nameConverter, string name, string schemaName)
		{
			// When the server does not support schema names (or the object comes from a scripts folder), the result is
			// the bare name and the schema is ignored.
			if (serverInformation == null || !serverInformation.IsPropertySupported("SupportsSchemaName"))
			{
				return name;
			}
			else
			{
				// Joins schema and name with name checks for case and length.
				return nameConverter.Build(SchemaObjectNameFormat.ShowFullName, ValidateOptions.ValidateCaseSensitive | ValidateOptions.ValidateLength, new string[] { schemaName, name });

			}
		}

#if SOURCE_CONTROL_TASKS // the old generation's providers, static-data comparison and revision items: the built engine's actions (Actions/Logic) do these
		/// <summary>
		/// Evaluated lazily: each file action is converted only as the result is enumerated, so an
		/// unknown action throws during iteration, not at the call.
		/// </summary>
		internal static IEnumerable<IRevisionItem> GetRevisionItems(IDictionary<string, int> fileActions)
		{
			foreach (KeyValuePair<string, int> pair in fileActions)
			{
				yield return VersionControlUtils.CreateRevisionItem(DataComparisonUtils.GetRevisionItemType(pair.Key, pair.Value), DataComparisonUtils.GetChangeType(pair.Value), string.Empty, pair.Key, null);
			}
		}

		/// <summary>
		/// Actions 1 and 2 check the disk, so a path that is not an existing directory, including
		/// one already removed, is treated as a file.
		/// </summary>
		internal static RevisionItemType GetRevisionItemType(string path, int fileAction)
		{
			switch (fileAction)
			{
				case 1:
				case 2:
					return Directory.Exists(path) ? RevisionItemType.Folder : RevisionItemType.File;
				case 3:
					return RevisionItemType.File;
				case 4:
					return RevisionItemType.Folder;
				default:
					throw new ArgumentException(string.Format("{0} = {1}", "fileAction", fileAction), "fileAction");
			}
		}
		/// <summary>
		/// Создает отложенный объект сравнения данных для двух источников метаданных
		/// </summary>
		internal static DisposableLazy<IDataComparison> CreateLazyDataComparison(IMetadataProvider source, IMetadataProvider target, Devart.SytaTor.SourceControl.Committing.CommitContext scope, IDataComparisonOptions options, Action<ComparisonErrorAddedEventArgs> errorAdded = null)
		{
			// The comparison is built only on the first read of Value.
			Func<IDataComparison> f = () =>
			{
				return DataComparisonUtils.CreateDataComparisonCore(source, target, scope, options, errorAdded);
			};
			// Registering with the scope's list ties disposal to the scope. The release step
			// clears the error provider before Dispose.
			var result = new DisposableLazy<IDataComparison>(f, DataComparisonUtils.ReleaseDataComparison, false);
			scope.voB().Add(result);
			return result;
		}

		internal static IDataComparison CreateDataComparison(IMetadataProvider source, IMetadataProvider target, Devart.SytaTor.SourceControl.Committing.CommitContext scope, IDataComparisonOptions options, Action<ComparisonErrorAddedEventArgs> errorAdded = null)
		{
			// Forces creation at once. The instance is still registered with the scope, which
			// releases it.
			return DataComparisonUtils.CreateLazyDataComparison(source, target, scope, options, errorAdded).Value;
		}

		/// <summary>
		/// Создает и настраивает объект сравнения данных
		/// </summary>
		/// <param name="source">Источник метаданных для стороны источника сравнения</param>
		/// <param name="target">Источник метаданных для стороны цели сравнения</param>
		/// <param name="scope">Область с контейнером и списком ошибок</param>
		/// <param name="options">Опции сравнения данных</param>
		/// <param name="errorAdded">Необязательный обработчик добавленных ошибок</param>
		static IDataComparison CreateDataComparisonCore(IMetadataProvider source, IMetadataProvider target, Devart.SytaTor.SourceControl.Committing.CommitContext scope, IDataComparisonOptions options, Action<ComparisonErrorAddedEventArgs> errorAdded)
		{
			IDataComparison entityComparison = scope.Container.Resolve<IComparisonService>().Container.Resolve<IDataComparison>();
			entityComparison.SourceProvider = source;
			entityComparison.TargetProvider = target;
			IDefaultComparisonErrorProvider defaultComparisonErrorProvider = scope.Container
				.Resolve<IDefaultComparisonErrorProvider>("DataComparisonErrorProvider");
			// Errors are forwarded to the scope's error view only when one exists at creation
			// time, but the handler reads it again each time an error is raised.
			if (scope.jof() != null)
			{
				defaultComparisonErrorProvider.ErrorAdded += (object s, ComparisonErrorAddedEventArgs args) =>
				{
					IErrorProvider sideView = scope.jof();
					ErrorCategory category = args.Error.Category;
					string description = args.Error.Description;
					string moniker = args.Error.Moniker;
					object obj3;
					// Errors that have no comparison object are attached to their text span
					// instead.
					if (args.ComparisonObject == null)
					{
						obj3 = args.Error.Span;
					}
					else
					{
						obj3 = args.ComparisonObject;
					}
					sideView.AddError(category, description, moniker, obj3);
				};
			}
			if (errorAdded != null)
			{
				defaultComparisonErrorProvider.ErrorAdded += (object s, ComparisonErrorAddedEventArgs args) =>
				{
					errorAdded(args);
				};
			}
			entityComparison.ErrorProvider = (IErrorProvider)defaultComparisonErrorProvider;
			entityComparison.Options = (IOptionGroup)options;
			return entityComparison;
		}

		static void ReleaseDataComparison(IDataComparison comparison)
		{
			// Detaches the error provider before disposal, so the handlers set up at creation no
			// longer receive errors.
			comparison.ErrorProvider = null;
			comparison.Dispose();
		}

		static bool IsSameObject(IDbObject left, IDbObject right)
		{
			// Name and schema are compared without regard to case, and the object type must match
			// exactly.
			return string.Compare(left.Name, right.Name, true) == 0 && string.Compare(left.SchemaName, right.SchemaName, true) == 0 && left.ObjectType == right.ObjectType;
		}

		static ChangeType GetChangeType(int fileAction)
		{
			switch (fileAction)
			{
				case 1:
					return ChangeType.Add;
				case 2:
					return ChangeType.Delete;
				case 3:
				case 4:
					return ChangeType.Update;
			}
			// Any action other than 1 to 4 throws.
			throw new NotImplementedException();
		}
		internal static bool HasSameColumns(IDbTable left, IDbTable right)
		{
			// Columns are compared by position, so the same columns in a different order count as
			// different.
			if (left.Columns.Count != right.Columns.Count)
			{
				return false;
			}
			for (int i = 0; i < right.Columns.Count; i++)
			{
				IDbColumn dbColumn = left.Columns[i];
				IDbColumn dbColumn2 = right.Columns[i];
				// Computed columns are matched only by name and computed flag. Their data types
				// are not compared.
				if (dbColumn.Name != dbColumn2.Name || dbColumn.IsComputed != dbColumn2.IsComputed || (!dbColumn.IsComputed && !((DbColumnType)dbColumn.DataType).IsEqual((DbColumnType)dbColumn2.DataType)))
				{
					return false;
				}
			}
			return true;
		}
#endif
	}
}
