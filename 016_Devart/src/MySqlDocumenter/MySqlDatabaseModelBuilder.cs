/*
 * Builds the document model for one MySQL database: a "Database" node with its collation, a
 * reference list of object groups, and one group per object type (tables, views, procedures,
 * functions, triggers, events, sequences, packages). With a populated database, BuildContent runs
 * BuildObjectGroups with BuildDocModels as the factory, which asks the builder provider for each
 * member's builder. The owner-only Build makes an empty template instead, using a provider-less
 * instance and BuildEmptyDocModels, which takes builders from a lazily created static
 * DocModelDirector. Cross-group dependencies are resolved only when a builder provider is present,
 * so the template path skips that step.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

namespace MySqlDocumenter
{
  internal class MySqlDatabaseModelBuilder : IModelBuilder, IEmptyModelBuilder
  {
    /// <summary>
    /// Shared signature of BuildDocModels and BuildEmptyDocModels, so BuildObjectGroups can fill
    /// groups with real members or with one empty model per type.
    /// </summary>
    delegate IEnumerable<DocModel> DocModelsFactory(
      DbObjectType docMemberType,
      IDbObjectModel ownerObject,
      IDocModel ownerModel,
      BuilderContext builderContext,
      bool excludeSystemObject = false);

    private IModelBuilderProvider builderProvider;
    private ITextCache textCache;
    /// <summary>
    /// Static and shared by every instance; it is created on the first empty build with null
    /// arguments and reused afterwards.
    /// </summary>
    private static Devart.SytaTor.Documenter.MySql.DocModelDirector emptyBuilderProvider;
    public MySqlDatabaseModelBuilder(
      IModelBuilderProvider builderProvider,
      ITextCache textCache) => 
      (this.builderProvider, this.textCache) = (builderProvider, textCache);

    private static IEnumerable<DocModel> BuildEmptyDocModels(
      DbObjectType docMemberType,
      IDbObjectModel ownerObject,
      IDocModel ownerModel,
      BuilderContext builderContext,
      bool excludeSystemObject = false)
    {
      // The builder for each type must also implement IEmptyModelBuilder; otherwise the as-cast
      // yields null and the Build call throws. ownerObject and builderContext are ignored here.
      IModelBuilder builder = (emptyBuilderProvider ?? (emptyBuilderProvider = new Devart.SytaTor.Documenter.MySql.DocModelDirector(null, null))).GetBuilder(docMemberType);
      DocModel docModel = (DocModel) (builder as IEmptyModelBuilder).Build(ownerModel);
      // Returning exactly one model gives every type a count of 1, so BuildObjectGroups creates
      // all eight groups in the template.
      return new DocModel[1]
      {
        docModel
      };
    }

    /// <summary>
    /// The new instance has a null builder provider, so BuildObjectGroups stops before
    /// BuildGroupDependencies. The null database model is accepted because the empty factory never
    /// reads it.
    /// </summary>
    public IDocModel Build(IDocModel owner)
    {
      DocModel docModel = new DocModel("Database");
      docModel.Owner = owner;
      docModel.AddMember(new IncludableProperty("Description", null, default(PresentationType), "Description"));
      new MySqlDatabaseModelBuilder(null, null).BuildObjectGroups(docModel, (MySqlDatabaseModel) null, new DocModelsFactory(MySqlDatabaseModelBuilder.BuildEmptyDocModels), (BuilderContext) null);
      return docModel;
    }

    public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext builderContext)
    {
      // Throws InvalidCastException if dbObject is not a MySqlDatabaseModel.
      MySqlDatabaseModel mySqlDatabaseModel = (MySqlDatabaseModel) dbObject;
      DocModel docModel = new DocModel("Database");
      docModel.Id = mySqlDatabaseModel.UID;
      docModel.Name = mySqlDatabaseModel.Name;
      docModel.ImageId = 1006;
      docModel.Owner = owner;
      // When the database's members are not loaded yet, only a refresh marker is added instead of
      // groups and properties.
      if (dbObject.Members.IsEmpty)
        this.AddRefreshContent(docModel);
      else
        this.BuildContent(docModel, mySqlDatabaseModel, builderContext);
      return docModel;
    }

    /// <summary>
    /// Does nothing for the database itself; its children are linked in BuildGroupDependencies.
    /// </summary>
    public void BuildDependencies(
      IDocModel docModel,
      IDictionary<DbObjectType, IEnumerable<IDocModel>> docCollections)
    {
    }
    private void BuildObjectGroups(
      DocModel docModel,
      MySqlDatabaseModel databaseModel,
      DocModelsFactory docModelsFactory,
      BuilderContext builderContext)
    {
      // All eight keys are stored even when a factory returns nothing, so every dependency builder
      // receives the full map. Each result is copied into a List so the factory runs once per
      // type. For example, 3 tables give a list of 3 and a "Tables" group, while 0 sequences give
      // no "Sequences" group but keep the Sequence key.
      Dictionary<DbObjectType, IEnumerable<IDocModel>> dictionary = new Dictionary<DbObjectType, IEnumerable<IDocModel>>();
      dictionary[DbObjectType.Table] = new List<DocModel>(docModelsFactory(DbObjectType.Table, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.View] = new List<DocModel>(docModelsFactory(DbObjectType.View, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Procedure] = new List<DocModel>(docModelsFactory(DbObjectType.Procedure, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Function] = new List<DocModel>(docModelsFactory(DbObjectType.Function, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Trigger] = new List<DocModel>(docModelsFactory(DbObjectType.Trigger, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Event] = new List<DocModel>(docModelsFactory(DbObjectType.Event, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Sequence] = new List<DocModel>(docModelsFactory(DbObjectType.Sequence, databaseModel, docModel, builderContext));
      dictionary[DbObjectType.Package] = new List<DocModel>(docModelsFactory(DbObjectType.Package, databaseModel, docModel, builderContext));
      if (dictionary[DbObjectType.Table].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Table], docModel, "Tables", SytaTorUtils.GetStringResourceByType("Table", true), 828);
      if (dictionary[DbObjectType.View].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.View], docModel, "Views", SytaTorUtils.GetStringResourceByType("View", true), 828);
      if (dictionary[DbObjectType.Procedure].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Procedure], docModel, "Procedures", SytaTorUtils.GetStringResourceByType("Procedure", true), 828);
      if (dictionary[DbObjectType.Function].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Function], docModel, "Functions", SytaTorUtils.GetStringResourceByType("Function", true), 828);
      if (dictionary[DbObjectType.Trigger].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Trigger], docModel, "Triggers", SytaTorUtils.GetStringResourceByType("Trigger", true), 828);
      if (dictionary[DbObjectType.Event].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Event], docModel, "Events", SytaTorUtils.GetStringResourceByType("Event", true), 828);
      if (dictionary[DbObjectType.Sequence].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Sequence], docModel, "Sequences", SytaTorUtils.GetStringResourceByType("Sequence", true), 828);
      if (dictionary[DbObjectType.Package].Count<IDocModel>() > 0)
        ModelBuilderUtils.CreateDocModels(dictionary[DbObjectType.Package], docModel, "Packages", SytaTorUtils.GetStringResourceByType("Package", true), 828);
      // Template builds have no provider and end here.
      if (this.builderProvider == null)
        return;
      this.BuildGroupDependencies(dictionary);
    }

    /// <summary>
    /// Runs only after every group has been built, so a builder can look up models of any other
    /// type. Each type's builder is fetched once and applied to every model of that type.
    /// </summary>
    private void BuildGroupDependencies(
      IDictionary<DbObjectType, IEnumerable<IDocModel>> docCollections)
    {
      foreach (DbObjectType key in docCollections.Keys)
      {
        IModelBuilder builder = this.builderProvider.GetBuilder(key);
        foreach (IDocModel docModel in docCollections[key])
          builder.BuildDependencies(docModel, docCollections);
      }
    }

    /// <summary>
    /// When excludeSystemObject is true, system objects are left out; the shown callers never pass
    /// it, so all members are built.
    /// </summary>
    private IEnumerable<DocModel> BuildDocModels(
      DbObjectType docMemberType,
      IDbObjectModel ownerObject,
      IDocModel ownerModel,
      BuilderContext builderContext,
      bool excludeSystemObject = false)
    {
      // The list is presized to the member count, the upper bound when system objects are skipped.
      IList<IDbObjectModel> membersOfType = ownerObject.Members.GetMembersOfType(docMemberType);
      List<DocModel> docModels = new List<DocModel>(membersOfType.Count);
      for (int index = 0; index < membersOfType.Count; ++index)
      {
        if (!excludeSystemObject || !membersOfType[index].IsSystem)
        {
          // The builder is chosen by the member's own Type, not by docMemberType.
          DocModel docModel = (DocModel) this.builderProvider.GetBuilder(membersOfType[index].Type).Build(membersOfType[index], ownerModel, builderContext);
          docModels.Add(docModel);
        }
      }
      return docModels;
    }

    private void AddRefreshContent(DocModel docModel) => docModel.AddMember(new RefreshContentProperty());

    private void BuildContent(DocModel docModel, MySqlDatabaseModel databaseModel, BuilderContext builderContext)
    {
      // The list is empty when it is attached; the property holds this same List instance, so the
      // loop below fills what the "Objects" property shows.
      List<DocModel> docModelList = new List<DocModel>();
      docModel.AddMember(new Property("Objects", docModelList, PresentationType.RefPropertyGrid, true, DocumenterSR.ObjectTypes));
      docModel.AddProperty(new IncludableProperty("Collation", databaseModel.Collation, PresentationType.Text, DocumenterSR.PropertyNameCollationName));
      this.BuildObjectGroups(docModel, databaseModel, new DocModelsFactory(this.BuildDocModels), builderContext);
      // Only non-empty groups are listed under "Objects".
      foreach (IProperty member in docModel.Members)
      {
        // The group collections added above are the members listed as included lists
        // (ModelBuilderUtils.CreateDocModels); the cast throws if another such member holds a different value.
        if (member.PresentationType == PresentationType.ListOfIncluded)
        {
          DocModelCollection docModelCollection = (DocModelCollection) member.Value;
          if (docModelCollection.ObjectsCount > 0)
            docModelList.Add((DocModel) docModelCollection);
        }
      }
    }
  }
}
