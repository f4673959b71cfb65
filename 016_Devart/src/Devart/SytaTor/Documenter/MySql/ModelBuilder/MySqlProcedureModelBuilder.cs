/*
 * Builds "Procedure" documentation models for MySQL stored procedures. It has the same two forms
 * as the function builder: a null-valued template that needs only an owner, and a full model
 * filled from a MySqlProcedureModel. The full model gets routine attributes, a description,
 * parameters from ParameterModelBuilder, permission entries and the SQL script from shared
 * helpers. BuildDependencies only adds permission dependencies.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
	internal class MySqlProcedureModelBuilder : IModelBuilder, IEmptyModelBuilder
	{
		/// <summary>
		/// Passed to the SQL script helper, which is the only place the full Build reads it.
		/// </summary>
		private readonly ITextCache textCache;

		public MySqlProcedureModelBuilder(ITextCache textCache)
		{
			this.textCache = textCache;
		}

		/// <summary>
		/// Returns a layout template with no database object: Id, Name and ImageId are unset, and
		/// every property and member is null. Keys and captions match the full Build, so the two
		/// can be compared entry by entry.
		/// </summary>
		public IDocModel Build(IDocModel owner)
		{
			DocModel model = new DocModel("Procedure")
			{
				Owner = owner
			};
			model.AddProperty(new IncludableProperty("SqlAccess", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlAccess));
			model.AddProperty(new IncludableProperty("Deterministic", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDeterministic));
			model.AddProperty(new IncludableProperty("Security", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSecurity));
			model.AddProperty(new IncludableProperty("Definer", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDefiner));
			model.AddProperty(new IncludableProperty("SqlMode", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlMode));
			model.AddProperty(new IncludableProperty("Language", null, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameLanguage));
			model.AddProperty(new IncludableProperty("Created", null, PresentationType.CustomContent, DocumenterSR.PropertyNameCreated));
			model.AddProperty(new IncludableProperty("LastModified", null, PresentationType.CustomContent, DocumenterSR.PropertyNameLastModified));
			// With a false flag and a null caption this entry is not a displayed field. In the
			// full Build it carries the source object.
			model.AddProperty(new IncludableProperty("DbObjectModel", null, PresentationType.CustomContent, false, null));
			model.AddMember(new IncludableProperty("Description", null, PresentationType.Content, DocumenterSR.PropertyNameDescription));
			model.AddMember(new IncludableProperty("Parameters", null, PresentationType.MemberList, true, DocumenterSR.PropertyNameParameters));
			model.AddMember(new IncludableProperty("Permissions", null, PresentationType.MemberList, true, DocumenterSR.PropertyNamePermissions));
			model.AddMember(new IncludableProperty("SqlScript", null, PresentationType.SqlScript, true, DocumenterSR.PropertyNameSqlScript));
			model.AddMember(new IncludableProperty("DependsOn", null, PresentationType.DependencyList, true, DocumenterSR.PropertyNameDependsOn));
			model.AddMember(new IncludableProperty("UsedBy", null, PresentationType.DependencyList, true, DocumenterSR.PropertyNameUsedBy));
			return model;
		}

		/// <summary>
		/// The cast requires a MySqlProcedureModel. The context must be non-null, because Container
		/// and ConnectionSupport are read when the script is added.
		/// </summary>
		public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext context)
		{
			MySqlProcedureModel procedure = (MySqlProcedureModel)(object)dbObject;
			// ImageId 1024 is the one field here that differs from the function builder's model,
			// apart from the "Procedure" kind.
			DocModel model = new DocModel("Procedure")
			{
				Id = procedure.UID,
				ImageId = 1024,
				Name = procedure.Name,
				Owner = owner
			};
			// Description falls back to an empty string when the procedure has no comment.
			model.AddMember(new IncludableProperty("Description", (object)((MySqlSourceObjectModel)procedure).Comment ?? string.Empty, PresentationType.Content, DocumenterSR.PropertyNameDescription));
			model.AddProperty(new IncludableProperty("SqlAccess", (object)((MySqlStoredRoutineModel)procedure).SqlAccess, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlAccess));
			model.AddProperty(new IncludableProperty("Deterministic", (object)((MySqlStoredRoutineModel)procedure).IsDeterministic, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDeterministic));
			model.AddProperty(new IncludableProperty("Security", (object)((MySqlStoredRoutineModel)procedure).Security, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSecurity));
			// A procedure with no Owner gets a null Definer rather than an exception.
			model.AddProperty(new IncludableProperty("Definer", (object)((MySqlStoredRoutineModel)procedure).Owner?.Name, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDefiner));
			model.AddProperty(new IncludableProperty("SqlMode", (object)((MySqlSourceObjectModel)procedure).SqlMode, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlMode));
			model.AddProperty(new IncludableProperty("Language", (object)((MySqlStoredRoutineModel)procedure).Language, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameLanguage));
			model.AddProperty(new IncludableProperty("Created", (object)((MySqlStoredRoutineModel)procedure).CreateDate, PresentationType.CustomContent, DocumenterSR.PropertyNameCreated));
			model.AddProperty(new IncludableProperty("LastModified", (object)((MySqlStoredRoutineModel)procedure).ModifyDate, PresentationType.CustomContent, DocumenterSR.PropertyNameLastModified));
			model.AddProperty(new IncludableProperty("DbObjectModel", (object)dbObject, PresentationType.CustomContent, false, null));
			ParameterModelBuilder parameterBuilder = new ParameterModelBuilder();
			// Parameters are owned by this model. ParameterModelBuilder drops system and unnamed
			// members, so the list can be shorter than the member count.
			model.AddMember(new IncludableProperty("Parameters", (object)parameterBuilder.BuildList(procedure.Members.GetMembersOfType(DbObjectType.Parameter), model), PresentationType.MemberList, true, DocumenterSR.PropertyNameParameters));
			// Permissions depend on the object two parent levels up, so both Parent references and
			// their Objects must be present.
			MySqlModelBuilderUtils.AddPermissionProperties(procedure, procedure.Parent.Object.Parent.Object, model);
			ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, textCache, (IDbObjectModel)(object)procedure, model);
			return model;
		}

		/// <summary>
		/// The dependencies argument is not used. Only the permission links for this model are
		/// built.
		/// </summary>
		public void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
		{
			MySqlModelBuilderUtils.BuildPermissionDependencies(docModel);
		}
	}
}
