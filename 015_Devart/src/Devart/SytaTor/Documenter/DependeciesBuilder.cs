/*
 * Adds "DependsOn" and "UsedBy" list properties to documentation models, based on dependency
 * analysis of database objects. Build first walks the object-model tree and converts each model
 * whose type name is in groupNames into a database object, grouping these by type name. It passes
 * the grouped objects to a dependency builder resolved from the container. Each dependency that is
 * found becomes a relation between two name-and-type identifiers. Finally, each documentation
 * model that can be found again by type and name gets its forward relations as DependsOn and its
 * backward relations as UsedBy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using DocModelLookup;
using RelationGraphs;

namespace Devart.SytaTor.Documenter
{
	public abstract class DependeciesBuilder
	{
		/// <summary>
		/// Type names, as produced by DbObjectType.ToString with ignoreCase, that take part in the
		/// analysis. The set starts empty, so with the default IsSupportedObject no model is
		/// described until it is filled.
		/// </summary>
		protected HashSet<string> groupNames;

		private IIocContainer container;

		private IDbObjectTransformer transformer;

		/// <summary>
		/// Keys of the form "ObjectType.FullName" for objects already described, so an object
		/// reached twice is added once. The set is cleared at the start of each dependency pass, so
		/// Build calls do not share entries.
		/// </summary>
		private HashSet<string> dependsNames;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DependeciesBuilder(IIocContainer container)
		{
			this.container = container;
			transformer = container.Resolve<IDbObjectTransformer>();
			groupNames = new HashSet<string>();
			dependsNames = new HashSet<string>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Build(IDbObjectModel model, IDocModel docModel, string database, IDataConnectionSupport connectionSupport)
		{
			BidirectionalRelations<DocModelIdentifier> relations = CreateDependencyDictionary(model, database, connectionSupport);
			IDictionary<string, IList<IDocModel>> dictionary2 = new Dictionary<string, IList<IDocModel>>();
			ExtractCollections(dictionary2, docModel);
			// A single identifier is overwritten for every item and serves only as a lookup key.
			var id = new DocModelIdentifier();
			foreach (var collection in dictionary2)
			{
				foreach (IDocModel item in collection.Value)
				{
					id.ObjectType = item.ObjectType;
					id.Name = item.Name;
					// The item is looked up again by type and name, and items that are not found
					// get no properties.
					IDocModel docModelFromIdentifier = GetDocModelFromIdentifier(id, dictionary2);
					if (docModelFromIdentifier != null)
					{
						try
						{
							// Any failure while reading relations or building the properties is
							// rethrown as DocumenterException with the same message.
							IEnumerable<DocModelIdentifier> dependModelIdentifiers = relations.GetForward(id);
							docModelFromIdentifier.AddMember(new IncludableProperty("DependsOn", GetDocModelsFromIdentifiers(dependModelIdentifiers.Where(d => IsSupportedDependsOn(d.ObjectType)), dictionary2), PresentationType.List, true, DocumenterSR.PropertyNameDependsOn));
							IEnumerable<DocModelIdentifier> usedByModelIdentifiers = relations.GetBackward(id);
							docModelFromIdentifier.AddMember(new IncludableProperty("UsedBy", GetDocModelsFromIdentifiers(usedByModelIdentifiers.Where(d => IsSupportedUsedBy(d.ObjectType)), dictionary2), PresentationType.List, true, DocumenterSR.PropertyNameUsedBy));
						}
						catch (System.Exception ex)
						{
							throw new DocumenterException(ex.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pre-order walk: a model is described before its members, recursing to any depth.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void FillDescribedObjects(IDbObjectModel model, IDictionary<string, IList<IDbObject>> describedObjects, IServerInformation serverInformation)
		{
			FillDescribedObject(model, describedObjects, serverInformation);
			foreach (IDbObjectModel member in model.Members)
			{
				FillDescribedObjects(member, describedObjects, serverInformation);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ExtractCollections(IDictionary<string, IList<IDocModel>> collections, IDocModel docModel)
		{
			DocModelUtils.ExtractCollections(collections, docModel);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual DocModelIdentifier GenerateDocModelIdentifier(string databasePrefix, IDbObject depObject)
		{
			return new DocModelIdentifier
			{
				ObjectType = depObject.ObjectType,
				Name = ((!depObject.FullName.StartsWith(databasePrefix)) ? depObject.FullName : depObject.FullName.Substring(databasePrefix.Length))
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual IDocModel GetDocModelFromIdentifier(DocModelIdentifier identifier, IDictionary<string, IList<IDocModel>> collections)
		{
			return DocModelIdentifierExtensions.FindDocModel(identifier, collections);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual List<IDocModel> GetDocModelsFromIdentifiers(IEnumerable<DocModelIdentifier> depends, IDictionary<string, IList<IDocModel>> collections)
		{
			return DocModelIdentifierExtensions.FindDocModels(depends, collections);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private BidirectionalRelations<DocModelIdentifier> CreateDependencyDictionary(IDbObjectModel model, string database, IDataConnectionSupport connectionSupport)
		{
			// Clearing the set lets objects be collected again for this model.
			dependsNames.Clear();
			IDictionary<string, IList<IDbObject>> dictionary = new Dictionary<string, IList<IDbObject>>();
			FillDescribedObjects(model, dictionary, connectionSupport.ServerInformation);
			// The builder is resolved by the "Database" key and set not to update the status bar.
			IDependencyBuilder dependencyBuilder = container.Resolve<IDependencyBuilder>("Database");
			dependencyBuilder.UpdateStatusBar = false;
			dependencyBuilder.Initialize(new string[1]
			{
				database
			}, dictionary, connectionSupport, connectionSupport.ServerInformation, null, null);
			IDictionary<IDbObject, IList<DependencyInfo>> dictionary2 = null;
			try
			{
				dictionary2 = dependencyBuilder.BuildDependencies();
			}
			catch (System.Exception ex)
			{
				throw new DocumenterException(ex.Message);
			}
			BidirectionalRelations<DocModelIdentifier> relations = new BidirectionalRelations<DocModelIdentifier>();
			// Converts the database name with a single prefix and appends "." to match the start
			// of full object names.
			string databasePrefix = container.Resolve<ISchemaObjectNameConverter>().Validate(database, ValidateOptions.AddSinglePrefix) + ".";
			foreach (KeyValuePair<IDbObject, IList<DependencyInfo>> item in dictionary2)
			{
				DocModelIdentifier key = GenerateDocModelIdentifier(databasePrefix, item.Key);
				foreach (DependencyInfo value in item.Value)
				{
					IDbObject dependsOn = value.DependsOn;
					DocModelIdentifier item2 = GenerateDocModelIdentifier(databasePrefix, dependsOn);
					// The depended-on identifier is passed to AddRelation first and the dependent
					// one second. Pairs rejected by ValidateDependency are dropped.
					if (ValidateDependency(key, item2, value, dictionary))
					{
						relations.AddRelation(item2, key);
					}
				}
			}
			return relations;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void FillDescribedObject(IDbObjectModel model, IDictionary<string, IList<IDbObject>> describedObjects, IServerInformation serverInformation)
		{
			// This type name is both the filter input and the grouping key in describedObjects.
			string text = DbObjectType.ToString(model.Type, ignoreCase: true);
			if (!NeedMark(model, text))
			{
				return;
			}
			IDbObject dbObject = null;
			try
			{
				dbObject = transformer.ToDbObjectFromModel(container, model, serverInformation);
			}
			catch (System.Exception ex)
			{
				throw new DocumenterException(ex.Message);
			}
			// If the conversion returns null, this line throws a NullReferenceException.
			var key = $"{dbObject.ObjectType}.{dbObject.FullName}";
			if (dependsNames.Add(key))
			{
				IList<IDbObject> value = null;
				// Lists are created lazily, one per type name, the first time an object of that
				// type is added.
				if (!describedObjects.TryGetValue(text, out value))
				{
					value = new List<IDbObject>();
					describedObjects[text] = value;
				}
				value.Add(dbObject);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool NeedMark(IDbObjectModel model, string typeName)
		{
			return IsSupportedObject(model, typeName);
		}

		/// <summary>
		/// Whether models of the type are listed under "depends on"; every type by default.
		/// </summary>
		protected virtual bool IsSupportedDependsOn(string type)
		{
			return true;
		}

		/// <summary>
		/// Whether models of the type are listed under "used by"; every type by default.
		/// </summary>
		protected virtual bool IsSupportedUsedBy(string type)
		{
			return true;
		}

		/// <summary>
		/// Whether the object takes part in the dependency analysis: its type is one of groupNames.
		/// </summary>
		protected virtual bool IsSupportedObject(IDbObjectModel model, string type)
		{
			return groupNames.Contains(type);
		}

		/// <summary>
		/// Whether a dependency found is kept; every one by default.
		/// </summary>
		protected virtual bool ValidateDependency(DocModelIdentifier identifier, DocModelIdentifier dependencyIdentifier, DependencyInfo dependency, IDictionary<string, IList<IDbObject>> dbObjects)
		{
			return true;
		}
	}
}
