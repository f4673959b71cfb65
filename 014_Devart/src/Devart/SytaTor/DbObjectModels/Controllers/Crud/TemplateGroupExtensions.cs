using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Compiler;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// DefineTemplate with the template's arguments listed one by one, as the StringTemplate ports that take them as
	/// params do.
	/// </summary>
	internal static class TemplateGroupExtensions
	{
		public static CompiledTemplate DefineTemplate(this TemplateGroup group, string name, string template, params string[] arguments)
		{
			return group.DefineTemplate(name, template, arguments);
		}
	}
}
