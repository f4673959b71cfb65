using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.Shell;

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
			// Unknown object types get a builder that produces nothing, so unsupported objects do
			// not stop model generation.
			Register(DbObjectType.Unknown, new VoidModelBuilder());
			// Server and database builders receive the director itself so they can build their
			// child objects through it.
			Register(DbObjectType.Server, new ServerBuilder(this, textCache));
			Register(DbObjectType.Database, new DatabaseBuilder(this, textCache));
			Register(DbObjectType.Table, new TableBuilder(textCache));
			Register(DbObjectType.View, new ViewBuilder(textCache));
			Register(DbObjectType.Procedure, new ProcedureBuilder(textCache));
			Register(DbObjectType.Function, new FunctionBuilder(textCache));
			Register(DbObjectType.Trigger, new TriggerBuilder(textCache));
			Register(DbObjectType.Event, new EventBuilder(textCache));
			Register(DbObjectType.User, new UserBuilder(textCache));
			Register(DbObjectType.DatabaseRole, new MysqlRoleBuilder(textCache));
			Register(DbObjectType.Sequence, new SequenceBuilder(textCache));
			Register(DbObjectType.Package, new MysqlPackageBuilder(textCache));
		}
	}
}
