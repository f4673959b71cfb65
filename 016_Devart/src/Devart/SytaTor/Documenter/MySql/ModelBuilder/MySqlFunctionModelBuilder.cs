/*
 * Builds "Function" documentation models for MySQL stored functions in two forms. The owner-only
 * Build returns a template whose properties and members all hold null. The full Build reads a
 * function object and fills in routine attributes, the comment, parameters, permissions and the
 * SQL script. Parameters go through ParameterModelBuilder with the new model as their owner.
 * Permission and script entries come from shared helper calls that receive the model.
 * BuildDependencies only links permission dependencies and ignores the dependency dictionary it is
 * given.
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
	internal class MySqlFunctionModelBuilder : IModelBuilder, IEmptyModelBuilder
	{
		/// <summary>
		/// Text cache injected at construction. Build passes it on only when it adds the SQL
		/// script.
		/// </summary>
		private readonly ITextCache textCache;

		public MySqlFunctionModelBuilder(ITextCache textCache)
		{
			this.textCache = textCache;
		}

		/// <summary>
		/// Produces an empty template listing every property and member with null values, so the
		/// layout can be shown without a database object. The kind is "Function", matching
		/// the populated overload.
		/// </summary>
		public IDocModel Build(IDocModel owner)
		{
			// The template has no Id, Name or ImageId, and each entry keeps the key, presentation
			// type and caption that the full Build uses, so both forms line up entry by entry.
			DocModel model = new DocModel("Function")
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
			// Holds the raw object in the full Build. It is passed false and no caption, unlike
			// the displayed entries.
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
		/// The dbObject must be a MySqlFunctionModel, or the cast throws InvalidCastException. The
		/// context must be non-null because its Container and ConnectionSupport are read further
		/// down.
		/// </summary>
		public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext context)
		{
			MySqlFunctionModel function = (MySqlFunctionModel)(object)dbObject;
			// ImageId is 1025 here, while the procedure builder uses 1024, so that number is the
			// only model field that tells the two kinds apart.
			DocModel model = new DocModel("Function")
			{
				Id = function.UID,
				ImageId = 1025,
				Name = function.Name,
				Owner = owner
			};
			// A null comment becomes an empty string, so a populated model always has a string
			// description, while the template keeps null.
			model.AddMember(new IncludableProperty("Description", (object)((MySqlSourceObjectModel)function).Comment ?? string.Empty, PresentationType.Content, DocumenterSR.PropertyNameDescription));
			model.AddProperty(new IncludableProperty("SqlAccess", (object)((MySqlStoredRoutineModel)function).SqlAccess, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlAccess));
			model.AddProperty(new IncludableProperty("Deterministic", (object)((MySqlStoredRoutineModel)function).IsDeterministic, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDeterministic));
			model.AddProperty(new IncludableProperty("Security", (object)((MySqlStoredRoutineModel)function).Security, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSecurity));
			// If the routine has no Owner, the null-conditional gives a null Definer instead of
			// throwing.
			model.AddProperty(new IncludableProperty("Definer", (object)((MySqlStoredRoutineModel)function).Owner?.Name, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameDefiner));
			model.AddProperty(new IncludableProperty("SqlMode", (object)((MySqlSourceObjectModel)function).SqlMode, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameSqlMode));
			model.AddProperty(new IncludableProperty("Language", (object)((MySqlStoredRoutineModel)function).Language, PresentationType.CustomContent, MySqlDocumenterSR.PropertyNameLanguage));
			model.AddProperty(new IncludableProperty("Created", (object)((MySqlStoredRoutineModel)function).CreateDate, PresentationType.CustomContent, DocumenterSR.PropertyNameCreated));
			model.AddProperty(new IncludableProperty("LastModified", (object)((MySqlStoredRoutineModel)function).ModifyDate, PresentationType.CustomContent, DocumenterSR.PropertyNameLastModified));
			// Stores the source object itself on the model, so later stages can reach it from the
			// documentation model.
			model.AddProperty(new IncludableProperty("DbObjectModel", (object)dbObject, PresentationType.CustomContent, false, null));
			ParameterModelBuilder parameterBuilder = new ParameterModelBuilder();
			// Only parameter-type members are passed, and ParameterModelBuilder also drops system
			// and unnamed ones. For example, a function with two named parameters and one system
			// parameter lists two.
			model.AddMember(new IncludableProperty("Parameters", (object)parameterBuilder.BuildList(function.Members.GetMembersOfType(DbObjectType.Parameter), model), PresentationType.MemberList, true, DocumenterSR.PropertyNameParameters));
			// Permissions are worked out from the function and the object two steps up its parent
			// chain. Both Parent links and their Objects must be set, or this line throws.
			MySqlModelBuilderUtils.AddPermissionProperties(function, function.Parent.Object.Parent.Object, model);
			// The script is added last, after every other entry. This Build adds no DependsOn or
			// UsedBy member itself, though the template lists both.
			ModelBuilderUtils.AddSqlScriptProperty(context.Container, context.ConnectionSupport, textCache, (IDbObjectModel)(object)function, model);
			return model;
		}

		public void BuildDependencies(IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
		{
			MySqlModelBuilderUtils.BuildPermissionDependencies(docModel);
		}
	}
}
