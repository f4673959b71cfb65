/*
 * Configures the MySQL documentation-model director by filling the base class's builder table at
 * construction, one builder per database object type, so a request for a given type is routed to
 * the builder registered for it. The shared container and text cache go to the base director. The
 * server and database builders also receive the director itself, while every other builder
 * receives only the text cache.
 */
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;
using Devart.SytaTor.Documenter.MySql.ModelBuilder;
using Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Package;
using Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Role;
using Devart.SytaTor.Documenter.MySql.ModelBuilder.Data.Sequence;
using MySqlDocumenter;

namespace Devart.SytaTor.Documenter.MySql
{
	/// <summary>
	/// Generator Of DoumentModels
	/// </summary>
	internal class DocModelDirector : Devart.SytaTor.Documenter.DocModelDirector
	{
		public DocModelDirector(IIocContainer container, ITextCache textCache)
			: base(container, textCache)
		{
			// The builder under Unknown makes the cover page, which stands for no database object.
			Register(DbObjectType.Unknown, new GenerationModelBuilder());
			Register(DbObjectType.Server, new MySqlServerModelBuilder(this, textCache));
			Register(DbObjectType.Database, new MySqlDatabaseModelBuilder(this, textCache));
			Register(DbObjectType.Table, new TableModelBuilder(textCache));
			Register(DbObjectType.View, new ViewModelBuilder(textCache));
			Register(DbObjectType.Procedure, new MySqlProcedureModelBuilder(textCache));
			Register(DbObjectType.Function, new MySqlFunctionModelBuilder(textCache));
			// TriggerModelBuilder is written with its ModelBuilder namespace prefix, unlike the
			// other builders, so the name is tied to that namespace rather than to whichever
			// imported namespace would otherwise supply it.
			Register(DbObjectType.Trigger, new ModelBuilder.TriggerModelBuilder(textCache));
			Register(DbObjectType.Event, new EventModelBuilder(textCache));
			Register(DbObjectType.User, new UserModelBuilder(textCache));
			Register(DbObjectType.DatabaseRole, new RoleModelBuilder(textCache));
			Register(DbObjectType.Sequence, new SequenceModelBuilder(textCache));
			Register(DbObjectType.Package, new PackageModelBuilder(textCache));
		}
	}
}
