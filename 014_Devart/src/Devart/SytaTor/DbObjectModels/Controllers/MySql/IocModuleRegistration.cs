/*
 * Registers the four CRUD script builders under named IScriptBuilder keys, and TemplateValidator
 * as the ITemplateValidator.
 */
namespace Devart.SytaTor.DbObjectModels.Controllers.MySql
{
	using Devart.Shell;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;
	using Devart.SytaTor.DbObjectModels.Controllers;

	/// <summary>
	/// Registers specific services in Ioc container
	/// </summary>
	[IocRegistration]
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		/// <summary>
		/// Implementation of <see cref="IIocModuleRegistration.Register"/>
		/// </summary>
		public void Register(IIocContainerBuilder builder)
		{			
			// The key strings tell apart the four implementations of the same interface, so a
			// lookup must use these exact names to get a given statement's builder.
			builder.Register<InsertScriptBuilder, IScriptBuilder>("CRUD.InsertScriptBuilder");
			builder.Register<SelectScriptBuilder, IScriptBuilder>("CRUD.SelectScriptBuilder");
			builder.Register<UpdateScriptBuilder, IScriptBuilder>("CRUD.UpdateScriptBuilder");
			builder.Register<DeleteScriptBuilder, IScriptBuilder>("CRUD.DeleteScriptBuilder");
			// The validator is registered unnamed through RegisterSingletone, so it is resolved by
			// its interface alone.
			builder.RegisterSingletone<Controllers.Crud.MySql.Internal.TemplateValidator, ITemplateValidator>();
		}
	}
}
